// Plays RotateGridPoperLevelManager: pops any group of three or more alike, else turns the grid, until the game is won.
using System.Collections.Generic;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class RotateGridPoperLevelManagerTests
{
    /// <summary>The name of a smiley in a group of three or more alike, or null.</summary>
    static string Poppable()
    {
        GridRep g = Host.Find("grid").GetComponent<GridRep>();
        // Cells outside the grid and empty cells read as kind 0, which no smiley has, so the fill
        // stops at edges and gaps.
        int Kind((int i, int j) c) => c.i < 0 || c.j < 0 || c.i >= g.rows || c.j >= g.cols || g[c.i][c.j].transform.childCount == 0
            ? 0 : (int)g[c.i][c.j].transform.GetChild(0).GetComponent<ObjectSequence>().CurrentChildIndex;
        for (int i = 0; i < g.rows; i++)
        {
            for (int j = 0; j < g.cols; j++)
            {
                if (Kind((i, j)) == 0) continue;
                HashSet<(int, int)> group = new HashSet<(int, int)> { (i, j) };
                // The fill spreads over the four neighbours. group.Add is false for a cell already
                // seen, so each cell is pushed once.
                Stack<(int x, int y)> todo = new Stack<(int, int)>(group);
                while (todo.Count > 0)
                {
                    (int x, int y) = todo.Pop();
                    foreach ((int, int) n in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
                    {
                        if (Kind(n) == Kind((i, j)) && group.Add(n)) todo.Push(n);
                    }
                }
                // It takes three or more alike. A pair alone does not count.
                if (group.Count > 2) return g[i][j].transform.GetChild(0).name;
            }
        }
        return null;
    }

    [Fact]
    public void PoppingAndTurningClearsEveryLevel()
    {
        Host.Start("RotateGridPoperLevelManager");
        for (int step = 0; step < 20 && !Play.Said("die(1)"); step++)
        {
            // When no group is found, the grid is turned left and searched again on the next step.
            Host.Run("click " + (Poppable() ?? "turnLeft"));
            Host.Run("wait 2.5");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void FacesFallDownAgainWhenTheGridIsTurnedBackToJustBelow360Degrees()
    {
        Host.Start("RotateGridPoperLevelManager");
        Host.Run("click turnLeft");
        Host.Run("wait 1.5");
        // Unity's float rotations leave the angle a hair off the turn, so that turning back reads 359.99°
        Host.Find("grid").transform.rotation = Quaternion.Euler(0, 0, 89.99f);
        Host.Run("click turnRight");
        Host.Run("wait 1.5");
        Host.Run("click face3");
        Host.Run("wait 0.5");
        // face0 landing in cell_2_0 shows the faces fell again after the click.
        Assert.Equal("face0", Host.Find("cell_2_0").transform.GetChild(0).name);
    }
}
