// Tests of CameleonFishingLevelManager: lines from the stick to the fish win, and only from the stick; a line through
// a bad object costs a life, and the last one ends the level.
using UnityEngine;
using Xunit;

public class CameleonFishingLevelManagerTests
{
    [Fact]
    public void LinesFromStickToFishWinBothLevels()
    {
        Host.Start("CameleonFishingLevelManager");
        for (int level = 0; level < 2; level++)
        {
            // Dragging from the stick through two points is expected to create lineHolder0, the
            // first line of the level.
            Host.Run("drag stick -3,2 -2,2 0,0");
            Host.Run("touch good0 lineHolder0");
            Host.Run("touch stick lineHolder0");
            Host.Run("touch fish lineHolder0");
            Host.Run("wait 1.2");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void ALineMustStartOnTheStick()
    {
        Host.Start("CameleonFishingLevelManager");
        Host.Run("drag stick -3,2 -2,2 0,0");
        Host.Run("drag lives 0,0 1,1 2,2");
        // This drag starts on the lives object, not the stick, so no second line may exist and
        // finding lineHolder1 must throw.
        Assert.Throws<System.ArgumentException>(() => Host.Find("lineHolder1"));
    }

    [Fact]
    public void LineThroughRockCostsALife()
    {
        Host.Start("CameleonFishingLevelManager");
        Host.Run("drag stick -3,2 -2,2 0,0");
        // The material is kept before the hit because a destroyed Unity object compares equal to
        // null, which is what the last assert checks.
        Material material = Host.Find("lineHolder0").GetComponent<LineRenderer>().material;
        Host.Run("touch rock lineHolder0");
        Assert.Equal(2, Play.Lives());
        Assert.True(material == null);
    }

    [Fact]
    public void LosingTheLastLifeRemovesTheLevel()
    {
        Host.Start("CameleonFishingLevelManager");
        Host.Run("drag stick -3,2 -2,2 0,0");
        // Rock and spinner take two lives; the third line wins level one, and the rock on level
        // two's first line takes the last life.
        Host.Run("touch rock lineHolder0");
        Host.Run("drag stick -3,2 -2,2 0,0");
        Host.Run("touch spinner lineHolder1");
        Host.Run("drag stick -3,2 -2,2 0,0");
        Host.Run("touch stick lineHolder2");
        Host.Run("touch fish lineHolder2");
        Host.Run("wait 1.2");
        Host.Run("drag stick -3,2 -2,2 0,0");
        Host.Run("touch rock lineHolder0");
        Assert.True(Play.Said("die(0)"));
        // After the loss the level2 clone must be gone, so finding it throws.
        Assert.Throws<System.ArgumentException>(() => Host.Find("level2(Clone)"));
    }
}
