// Scene of FindCityCoordonates: the line and dot move to a coordinate; type its hundreds, tens and units on rows of digits 1 to 9.
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void FindCityCoordonates()
    {
        // A row of digits 1 .. 9 named prefix1 .. prefix9, each clickable.
        static GameObject[] Digits(string prefix, float y) => Enumerable.Range(1, 9).Select(d =>
        {
            GameObject key = Obj(prefix + d, null, d + 4, y);
            key.AddComponent<BoxCollider2D>();
            return key;
        }).ToArray();

        MainCamera();
        FindCityCoordonates game = Obj<FindCityCoordonates>("game");
        game.lifeHUD = Lives();
        Clips(game);
        // The click effect gets 0.2 and the good effect 0.5 as their second argument.
        game.clickEffectPrefab = Effect("clickEffect", 0.2f);
        game.goodEffectPrefab = Effect("goodEffect", 0.5f);
        game.lineRenderer = Obj<LineRenderer>("route");
        // The route has five positions and starts hidden.
        game.lineRenderer.positionCount = 5;
        game.lineRenderer.enabled = false;
        game.circlePrefab = Prefab("circle");
        game.line = Obj("line").transform;
        game.lineDot = Obj("dot", game.line.gameObject).transform;
        game.lineNumbersParent = Obj("coord", game.line.gameObject, 0.5f, 1);
        // The Select index gives units x 2, tens x 1 and hundreds x 0, so hundreds shows leftmost
        // even though the array order is units, tens, hundreds.
        game.lineNumbers = new[] { "units", "tens", "hundreds" }.Select((n, i) => Sequence(n, game.lineNumbersParent, 10, 2 - i)).ToArray();
        GameObject typed = Obj("typed", null, 6, 4);
        game.rightSideNumbers = new[] { "units", "tens", "hundreds" }.Select((n, i) => Sequence(n, typed, 10, 2 - i)).ToArray();
        // The typed digits start inactive.
        foreach (ObjectSequence number in game.rightSideNumbers) number.gameObject.SetActive(false);
        // The rows sit at hundreds y 2, tens y 1 and units y 0.
        game.sute = Digits("h", 2);
        game.zeci = Digits("t", 1);
        game.unitati = Digits("u", 0);
        game.reloadBtn = Obj("reload", null, 8, 4);
        game.reloadBtn.AddComponent<BoxCollider2D>();
    }
}
