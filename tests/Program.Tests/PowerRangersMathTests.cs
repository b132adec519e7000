// Tests of PowerRangersMath: a round pairs a x b with a robot half showing the product, then b x a with the other half.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerRangersMathTests
{
    /// <summary>
    /// The first of prefix0 to prefix3 that fits. First throws when none does.
    /// </summary>
    static string First(string prefix, Func<string, bool> fits) => Enumerable.Range(0, 4).Select(i => prefix + i).First(fits);

    /// <summary>An unused robot half on that side whose product is, or is not, the given one.</summary>
    static string Half(string side, int product, bool right) =>
        First("robot", r => Play.Seq(r + side + "/part") == 0 && (Play.Number(r + side) == product) == right) + side;

    [Fact]
    public void PairingEveryCalculationWins()
    {
        Host.Start("PowerRangersMath");
        for (int i = 0; i < 4; i++)
        {
            int a = Play.Seq("left" + i + "/a"), b = Play.Seq("left" + i + "/b");
            Host.Run("click left" + i);
            Host.Run("click " + Half("L", a * b, true));
            // The right-hand calculation is the swapped one, b x a.
            Host.Run("click " + First("right", r => Play.Seq(r + "/a") == b && Play.Seq(r + "/b") == a));
            Host.Run("click " + Half("R", a * b, true));
            Host.Run("wait 1");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void WrongHalfCostsALife()
    {
        Host.Start("PowerRangersMath");
        Host.Run("click left0");
        Host.Run("click " + Half("L", Play.Seq("left0/a") * Play.Seq("left0/b"), false));
        Assert.Equal(2, Play.Lives());
        // The wrong half must play badFX exactly once.
        Assert.Single(Engine.Output, "[sound] badFX");
    }
}
