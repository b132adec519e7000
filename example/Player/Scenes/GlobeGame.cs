// Scene of GlobeGame: three globes whose numbers grow; send a quarter, a half or three quarters of yours to take the others.
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void GlobeGame()
    {
        MainCamera();
        GlobeGame game = Obj<GlobeGame>("game");
        Clips(game);
        game.goodEffectPrefab = Effect("goodEffect");
        game.greenSmokeEffectPrefab = Effect("greenSmoke");
        game.redSmokeEffectPrefab = Effect("redSmoke");
        game.redEffectObjectPrefab = Prefab("redEffect");
        game.greenEffectObjectPrefab = Prefab("greenEffect");
        game.canClick = true;
        // The start values are 40, 10 and 15. Index 0, with 40, is the player's globe.
        int[] start = { 40, 10, 15 };
        game.globeControllers = new GlobeController[start.Length];
        for (int i = 0; i < start.Length; i++)
        {
            // x = i * 3 - 3 places the globes at -3, 0 and 3.
            GlobeController globe = game.globeControllers[i] = Obj<GlobeController>("globe_" + i, null, i * 3 - 3, 0);
            globe.mainScript = game;
            globe.redEffectObjectPrefab = game.redEffectObjectPrefab;
            globe.greenEffectObjectPrefab = game.greenEffectObjectPrefab;
            globe.isPlayersGlobe = i == 0;
            globe.globeNumber = start[i];
            // side 0: yours, side 1: the AI's; each side shows its number in hundreds, tens, units
            globe.globe = Sequence("side", globe.gameObject, 2);
            // The player's globe shows side 0 and the other globes show side 1.
            globe.globe.setCurrentChildIndex(i == 0 ? 0 : 1);
            globe.numbers = globe.globe.children.Select(side =>
            {
                ObjectSequence h = Sequence("h", side), t = Sequence("t", side), u = Sequence("u", side);
                // Each side is built as h, t, u but stored as units, tens, hundreds, so element 0
                // is the units digit. numbers holds one triple per side, in side order.
                return new MultiDimensionalSpriteArray { elements = new[] { u, t, h } };
            }).ToArray();
            globe.partsToClick = new[] { "quarter", "half", "threeQuarters" }.Select(name =>
            {
                GameObject part = Obj(name, globe.gameObject);
                part.AddComponent<CircleCollider2D>();
                // The sprites of the click parts are hidden, while their colliders stay in place.
                part.GetComponent<SpriteRenderer>().enabled = false;
                return part;
            }).ToArray();
            globe.selectCollider = Obj("target", globe.gameObject);
            globe.selectCollider.AddComponent<CircleCollider2D>();
            // The target collider starts inactive.
            globe.selectCollider.SetActive(false);
        }
    }
}
