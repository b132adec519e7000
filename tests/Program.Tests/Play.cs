// Shared by the tests: the engine is global, so tests run one at a time; helpers to read a played game.
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static bool Said(string line) => Engine.Output.Contains(line);

    public static int Lives() => Host.Find("lives").GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("life"));

    public static int Seq(string path) => (int)Host.Find(path).GetComponent<ObjectSequence>().CurrentChildIndex;
}
