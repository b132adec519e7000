// Scene of RotateGridPoperLevelManager: smileys in a grid; click three or more alike, turn the grid so that they fall together.
using System.Collections.Generic;
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void RotateGridPoperLevelManager()
    {
        MainCamera();
        RotateGridPoperLevelManager game = Obj<RotateGridPoperLevelManager>("game");
        Clips(game);
        game.replayButton = Obj("replay", null, 6, 4);
        game.replayButton.AddComponent<BoxCollider2D>();
        game.cameleonTransform = Obj("cameleon", null, -6, 4).transform;
        game.levels = new[]
        {
            GridPoperLevel("level1", "23#", "12.", "112"),
            GridPoperLevel("level2", "...", "1..", "211"),
        };
        // face3's look hides a child, that its pop releases and shows
        Obj("hidden", game.levels[0].smileyFaces[3].children[1]).SetActive(false);
    }

    /// <summary>A level from its rows, top first: '.' empty cell, '#' block (index 0), '1'..'4' a smiley of that kind.</summary>
    static RotateGridPoper GridPoperLevel(string name, params string[] rows)
    {
        RotateGridPoper level = Prefab(name).AddComponent<RotateGridPoper>();
        level.rotateSpeed = 1f;
        level.grid = Obj<GridRep>("grid", level.gameObject);
        // Each row is sized by its own string, so rows of different lengths are kept as given.
        level.grid.gridRows = new GridRep.Row[rows.Length];
        List<ObjectSequence> faces = new List<ObjectSequence>();
        for (int i = 0; i < rows.Length; i++)
        {
            level.grid.gridRows[i] = new GridRep.Row { elements = new GameObject[rows[i].Length] };
            for (int j = 0; j < rows[i].Length; j++)
            {
                // Every cell, '.' included, gets an object, passed x = j - 1 and y = 1 - i, so a 3
                // x 3 grid centres on (0, 0).
                GameObject cell = level.grid.gridRows[i].elements[j] = Obj("cell_" + i + "_" + j, level.grid.gameObject, j - 1, 1 - i);
                if (rows[i][j] == '.') continue;
                // The number comes from faces.Count, shared by blocks and faces, so names never
                // repeat within a level: "23#" gives face0, face1, block2.
                ObjectSequence face = Sequence((rows[i][j] == '#' ? "block" : "face") + faces.Count, cell, 5);
                // '#' shows child 0; a digit shows the child of its value by char arithmetic, '3'
                // - '0' = 3, within the five children.
                face.setCurrentChildIndex(rows[i][j] == '#' ? 0 : rows[i][j] - '0');
                face.gameObject.AddComponent<BoxCollider2D>();
                ObjectController place = face.gameObject.AddComponent<ObjectController>();
                // x holds the row and y the column, the reverse of the x and y passed above.
                place.x = i;
                place.y = j;
                faces.Add(face);
            }
        }
        level.smileyFaces = faces.ToArray();
        level.buttons = new[] { Obj("turnLeft", level.gameObject, -2, -3), Obj("turnRight", level.gameObject, 2, -3) };
        foreach (GameObject button in level.buttons) button.AddComponent<BoxCollider2D>();
        return level;
    }
}
