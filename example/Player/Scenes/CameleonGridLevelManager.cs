// Scene of CameleonGridLevelManager: walk the cameleon over a grid to the popcorn; buckets colour it, fields of another colour kill it.
using System.Collections.Generic;
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void CameleonGridLevelManager()
    {
        MainCamera();
        CameleonGridLevelManager game = Obj<CameleonGridLevelManager>("game");
        game.lifeHUD = Lives();
        Clips(game);
        game.replayButton = Obj("replay", null, 6, 4);
        game.replayButton.AddComponent<BoxCollider2D>();
        ParticleSystemCleaner popcorn = Effect("popcornEffect"), field = Effect("fieldEffect");
        game.levels = new[]
        {
            CameleonLevel("level1", popcorn, field, "CAP", "a##"),
            CameleonLevel("level2", popcorn, field, "C.b", "P#B", ".#P"),
        };
    }

    /// <summary>
    /// A level from its rows, top first: '#' wall (cell index 0), '.' floor, 'C' the cameleon, 'P' popcorn,
    /// 'a'/'b' a bucket of colour 0/1 (the cameleon becomes 1/2), 'A'/'B' an electric field of colour 1/2.
    /// A cell's children: wall, floor, then what stands on it (field or cameleon), which the cell shows.
    /// </summary>
    static CameleonGrid CameleonLevel(string name, ParticleSystemCleaner popcornEffect, ParticleSystemCleaner fieldEffect, params string[] rows)
    {
        CameleonGrid level = Prefab(name).AddComponent<CameleonGrid>();
        level.popcornEffectPrefab = popcornEffect;
        level.fieldEffectPrefab = fieldEffect;
        level.grid = Obj<GridRep>("grid", level.gameObject);
        level.grid.gridRows = new GridRep.Row[rows.Length];
        List<GameObject> popcorns = new List<GameObject>();
        for (int x = 0; x < rows.Length; x++)
        {
            level.grid.gridRows[x] = new GridRep.Row { elements = new GameObject[rows[x].Length] };
            for (int y = 0; y < rows[x].Length; y++)
            {
                char c = rows[x][y];
                string at = "_" + x + "_" + y;
                ObjectSequence cell = Obj<ObjectSequence>("cell" + at, level.grid.gameObject, y, -x);
                level.grid.gridRows[x].elements[y] = cell.gameObject;
                cell.gameObject.AddComponent<BoxCollider2D>();
                Obj("wall", cell.gameObject);
                Obj("floor", cell.gameObject);
                cell.setCurrentChildIndex(c == '#' ? 0 : 1);
                if (c == 'C') level.cameleon = Cameleon(cell.gameObject);
                else if (c == 'A' || c == 'B') Item("electric" + at, cell.gameObject, 3, c - 'A' + 1);
                else if (c == 'a' || c == 'b') Item("bucket" + at, level.gameObject, 2, c - 'a', y, -x);
                else if (c == 'P') popcorns.Add(Item("Popcorn" + at, level.gameObject, 0, 0, y, -x));
                if (cell.transform.childCount > 2) cell.setCurrentChildIndex(2);
            }
        }
        level.cameleonTransform = level.cameleon.transform;
        level.popcorns = popcorns.ToArray();
        return level;
    }

    /// <summary>The cameleon: plain, then one look per colour, each animated with its legs as children 2 and 3.</summary>
    static ObjectSequence Cameleon(GameObject cell)
    {
        ObjectSequence cameleon = Obj<ObjectSequence>("cameleon", cell);
        cameleon.gameObject.AddComponent<BoxCollider2D>();
        foreach (string look in new[] { "plain", "colour1", "colour2" })
        {
            GameObject body = Obj(look, cameleon.gameObject);
            body.AddComponent<Animator>().enabled = false;
            foreach (string part in new[] { "head", "body", "leftLeg", "rightLeg" }) Obj(part, body);
        }
        return cameleon;
    }

    /// <summary>A trigger the cameleon walks into: a sequence of `looks` children showing `index`, or a plain sprite if none.</summary>
    static GameObject Item(string name, GameObject parent, int looks, int index, float x = 0, float y = 0)
    {
        GameObject item = looks > 0 ? Sequence(name, parent, looks, x, y).gameObject : Obj(name, parent, x, y);
        if (looks > 0) item.GetComponent<ObjectSequence>().setCurrentChildIndex(index);
        item.AddComponent<BoxCollider2D>().isTrigger = true;
        return item;
    }
}
