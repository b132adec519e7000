// Tests of GlobeGame: sending three quarters of the strongest globe to the weakest of the AI's until all are taken.
using System.Linq;
using UnityEngine;
using Xunit;

public class GlobeGameTests
{
    [Fact]
    public void TakingEveryGlobeWins()
    {
        Host.Start("GlobeGame");
        GlobeController[] globes = Host.Find("game").GetComponent<GlobeGame>().globeControllers;
        // 150 steps of 2.5 s cap the game. The loop stops early on the win.
        for (int step = 0; step < 150 && !Play.Said("die(1)"); step++)
        {
            // The player's strongest globe, since the highest number sorts last.
            GlobeController mine = globes.Where(g => g.isPlayersGlobe).OrderBy(g => g.globeNumber).Last();
            // The AI's weakest globe comes first.
            GlobeController[] theirs = globes.Where(g => !g.isPlayersGlobe).OrderBy(g => g.globeNumber).ToArray();
            // send only what beats the weakest even if the AI sends it three quarters of another globe meanwhile
            if (theirs.Length > 0 && mine.globeNumber * 3 / 4 > theirs[0].globeNumber + theirs.Skip(1).Sum(g => g.globeNumber * 3 / 4) + 4)
            {
                // For example, 40 against 10 and 12 sends, because 40 * 3 / 4 = 30 and 30 > 10 +
                // 12 * 3 / 4 + 4 = 23.
                Host.Run("click " + mine.name + "/threeQuarters");
                Host.Run("click " + theirs[0].name + "/target");
            }
            Host.Run("wait 2.5");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void AGlobeTakenWithUnitsAloneShowsItsTensOnceItPassesAHundred()
    {
        Host.Start("GlobeGame");
        GlobeController[] globes = Host.Find("game").GetComponent<GlobeGame>().globeControllers;
        // A quarter of 400 is 100. It takes the 95 and leaves 5, which has units alone. Half of
        // what globe_0 keeps then carries globe_1 past a hundred.
        globes[0].globeNumber = 400;
        globes[1].globeNumber = 95;
        Host.Run("click globe_0/quarter");
        Host.Run("click globe_1/target");
        Host.Run("wait 2.1");
        Assert.True(globes[1].isPlayersGlobe && globes[1].globeNumber < 10);
        Host.Run("click globe_0/half");
        Host.Run("click globe_1/target");
        Host.Run("wait 2.1");
        // The tens must show even though the globe was last drawn with units only.
        Assert.True(Host.Find("globe_1/side/0/t").activeSelf);
        Assert.Equal(globes[1].globeNumber, Play.Seq("globe_1/side/0/h") * 100 + Play.Seq("globe_1/side/0/t") * 10 + Play.Seq("globe_1/side/0/u"));
    }

    /// <summary>The effect, turned back by the 180 degrees it is turned by, points the way it flies.</summary>
    static void FacesTheWayItFlies(string effect)
    {
        Transform t = Host.Find(effect).transform;
        Vector3 from = t.position;
        Host.Run("wait 0.1");
        Vector3 way = (t.position - from).normalized;
        // The effect is drawn turned by 180°, so adding 180 back gives the flight direction. At z
        // = 180 it flies along +x.
        double back = (t.eulerAngles.z + 180) * System.Math.PI / 180;
        Assert.Equal(way.x, System.Math.Cos(back), 2);
        Assert.Equal(way.y, System.Math.Sin(back), 2);
    }

    [Fact]
    public void SentPointsFaceTheGlobeTheyFlyTo()
    {
        Host.Start("GlobeGame");
        Host.Find("globe_2").transform.position = new Vector3(3, 2, 0); // off the line of the other two
        Host.Run("click globe_0/quarter");
        Host.Run("click globe_2/target");
        Host.Run("wait 0.1");
        FacesTheWayItFlies("greenEffect(Clone)");
        // The red effect appears later. This waits up to 60 steps of 0.1 s for it.
        for (int i = 0; i < 60 && !Engine.Roots.Any(o => o.name == "redEffect(Clone)"); i++) Host.Run("wait 0.1");
        FacesTheWayItFlies("redEffect(Clone)");
    }
}
