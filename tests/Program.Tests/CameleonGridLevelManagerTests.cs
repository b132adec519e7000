// Plays CameleonGridLevelManager: walks the cameleon over the grid it reads, to the buckets, then to the popcorn.
using System.Collections.Generic;
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class CameleonGridLevelManagerTests
{
    /// <summary>
    /// Names carry coordinates after underscores, e.g. cell_2_5 gives (2, 5); only the second and
    /// third parts are read.
    /// </summary>
    static (int x, int y) At(string name) => (int.Parse(name.Split('_')[1]), int.Parse(name.Split('_')[2]));

    /// <summary>
    /// Neighbours are not bounds-checked here; Open rejects those outside the grid.
    /// </summary>
    static (int x, int y)[] Next((int x, int y) c) => new[] { (c.x + 1, c.y), (c.x - 1, c.y), (c.x, c.y + 1), (c.x, c.y - 1) };

    static CameleonGrid Level() => Host.Find("cameleon").transform.root.GetComponent<CameleonGrid>();

    /// <summary>A cell the cameleon may enter: not a wall, no live field of another colour.</summary>
    static bool Open(CameleonGrid level, (int x, int y) c)
    {
        // x indexes rows and y indexes columns, matching level.grid[x][y].
        if (c.x < 0 || c.y < 0 || c.x >= level.grid.rows || c.y >= level.grid.cols) return false;
        GameObject cell = level.grid[c.x][c.y];
        ObjectSequence field = cell.GetComponentsInChildren<ObjectSequence>().FirstOrDefault(s => s.name.StartsWith("electric"));
        // A cell whose sequence shows child 0 is a wall; a field is passable when it shows 0 or
        // the cameleon's own colour index.
        return cell.GetComponent<ObjectSequence>().CurrentChildIndex != 0
            && (field == null || field.CurrentChildIndex == 0 || field.CurrentChildIndex == level.cameleon.CurrentChildIndex);
    }

    /// <summary>Clicks the next cells of a shortest open path to target, touching what lies on each cell reached.</summary>
    static void Walk(CameleonGrid level, (int x, int y) target)
    {
        // At most 20 clicks per call, so an unreachable target ends the walk instead of looping
        // forever.
        for (int steps = 0; steps < 20 && At(level.cameleon.transform.parent.name) != target; steps++)
        {
            // Breadth-first search from the target gives each reachable open cell its distance to
            // it; the target is seeded even when it is not Open.
            Dictionary<(int, int), int> dist = new Dictionary<(int, int), int> { [target] = 0 };
            Queue<(int x, int y)> todo = new Queue<(int x, int y)>(dist.Keys);
            while (todo.Count > 0)
            {
                (int x, int y) c = todo.Dequeue();
                foreach ((int, int) n in Next(c).Where(n => !dist.ContainsKey(n) && Open(level, n))) { dist[n] = dist[c] + 1; todo.Enqueue(n); }
            }
            (int x, int y) step = Next(At(level.cameleon.transform.parent.name)).Where(dist.ContainsKey).OrderBy(n => dist[n]).First();
            Host.Run($"click cell_{step.x}_{step.y}");
            Host.Run("wait 0.5");
            // After the move, each enabled trigger named for the new cell, such as a bucket, is
            // touched by the cameleon.
            foreach (Collider2D item in level.GetComponentsInChildren<Collider2D>().Where(i => i.isTrigger && i.enabled && At(i.name) == step))
            {
                Host.Run("touch cameleon " + item.name);
            }
        }
    }

    [Fact]
    public void BucketsThenPopcornClearEveryLevel()
    {
        Host.Start("CameleonGridLevelManager");
        for (int round = 0; round < 5 && !Play.Said("die(1)"); round++)
        {
            CameleonGrid level = Level();
            Collider2D[] items = level.GetComponentsInChildren<Collider2D>().Where(i => i.name.StartsWith("bucket") || i.name.StartsWith("Popcorn")).ToArray();
            // Ordering by the boolean puts false first, so buckets come before popcorn; the check
            // on item skips objects destroyed earlier.
            foreach (Collider2D item in items.OrderBy(i => i.name.StartsWith("Popcorn"))) if (item) Walk(level, At(item.name));
            Host.Run("wait 2.5");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void StepIntoAFieldOfAnotherColourCostsALife()
    {
        Host.Start("CameleonGridLevelManager");
        CameleonGrid level = Level();
        (int x, int y) field = At(level.GetComponentsInChildren<ObjectSequence>().First(s => s.name.StartsWith("electric")).name);
        (int x, int y) at = At(level.cameleon.transform.parent.name);
        // Walks to the open neighbour of the field nearest the cameleon by Manhattan distance, so
        // the next click steps straight into the field.
        Walk(level, Next(field).Where(n => Open(level, n)).OrderBy(n => System.Math.Abs(n.x - at.x) + System.Math.Abs(n.y - at.y)).First());
        Assert.NotEqual(level.cameleon.CurrentChildIndex, Host.Find($"electric_{field.x}_{field.y}").GetComponent<ObjectSequence>().CurrentChildIndex);
        Host.Run($"click cell_{field.x}_{field.y}");
        Assert.Equal(2, Play.Lives());
    }
}
