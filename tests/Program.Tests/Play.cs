// Shared by the tests: the engine is global, so tests run one at a time; helpers to read a played game.
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static bool Said(string line) => Engine.Output.Contains(line);

    /// <summary>
    /// GetComponentsInChildren skips inactive objects, so a hidden life is not counted.
    /// </summary>
    public static int Lives() => Host.Find("lives").GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("life"));

    public static int Seq(string path) => (int)Host.Find(path).GetComponent<ObjectSequence>().CurrentChildIndex;

    static readonly string[] places = { "units", "tens", "hundreds" };

    /// <summary>The number that the active digit sequences named units, tens and hundreds under path show.</summary>
    public static int Number(string path) => Host.Find(path).GetComponentsInChildren<ObjectSequence>()
        .Where(s => places.Contains(s.name))
        .Sum(s => (int)s.CurrentChildIndex * new[] { 1, 10, 100 }[System.Array.IndexOf(places, s.name)]);
}
