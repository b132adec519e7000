// Tests of MeteoritUniter: uniting meteors of a type until the bar is full wins.
using System.Linq;
using UnityEngine;
using Xunit;

public class MeteoritUniterTests
{
    [Fact]
    public void UnitedMeteorsFillTheBar()
    {
        Host.Start("MeteoritUniter");
        for (int step = 0; step < 100 && !Play.Said("die(1)"); step++)
        {
            // Picks a meteor type with at least two on screen, m1 before m0; the #1 and #2
            // suffixes address the first and second of that name.
            string pair = new[] { "m1(Clone)", "m0(Clone)" }.FirstOrDefault(name => Engine.Roots.Count(go => go.name == name) >= 2);
            if (pair != null)
            {
                Host.Run("click " + pair + "#1");
                Host.Run("click " + pair + "#2");
            }
            Host.Run("wait 2");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void AMeteorOnItsWayToAPairCannotBePairedAgain()
    {
        Host.Start("MeteoritUniter", 1);
        while (Engine.Roots.Count(go => go.name == "m0(Clone)") < 3) Host.Run("wait 1");
        GameObject third = Host.Find("m0(Clone)#3");
        Host.Run("click m0(Clone)#1");
        Host.Run("click m0(Clone)#2");
        // Pairs the first meteor again, now with the third, while it is still on its way to the
        // second; the third must survive and stay selected.
        Host.Run("click m0(Clone)#1");
        Host.Run("click m0(Clone)#3");
        Host.Run("wait 2.5");
        Assert.True(third && third.GetComponent<Meteor>().Selected);
    }
}
