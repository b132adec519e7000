// Tests of GlobeGame: sending three quarters of the strongest globe to the weakest of the AI's until all are taken.
using System.Linq;
using Xunit;

public class GlobeGameTests
{
    [Fact]
    public void TakingEveryGlobeWins()
    {
        Host.Start("GlobeGame");
        GlobeController[] globes = Host.Find("game").GetComponent<GlobeGame>().globeControllers;
        for (int step = 0; step < 150 && !Play.Said("die(1)"); step++)
        {
            GlobeController mine = globes.Where(g => g.isPlayersGlobe).OrderBy(g => g.globeNumber).Last();
            GlobeController[] theirs = globes.Where(g => !g.isPlayersGlobe).OrderBy(g => g.globeNumber).ToArray();
            // send only what beats the weakest even if the AI sends it three quarters of another globe meanwhile
            if (theirs.Length > 0 && mine.globeNumber * 3 / 4 > theirs[0].globeNumber + theirs.Skip(1).Sum(g => g.globeNumber * 3 / 4) + 4)
            {
                Host.Run("click " + mine.name + "/threeQuarters");
                Host.Run("click " + theirs[0].name + "/target");
            }
            Host.Run("wait 2.5");
        }
        Assert.True(Play.Said("die(1)"));
    }
}
