// Tests of CameleonTongueLevelManager: pulling the CD to the cameleon wins each level; a tongue sent back grabs nothing.
using UnityEngine;
using Xunit;

public class CameleonTongueLevelManagerTests
{
    [Fact]
    public void PullingTheCDToTheCameleonWinsBothLevels()
    {
        Host.Start("CameleonTongueLevelManager");
        for (int level = 0; level < 2; level++)
        {
            Host.Run("click eatCD");
            Host.Run("touch tongueTop eatCD");
            Host.Run("touch eatCD cameleon");
            Host.Run("wait 1");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void TongueSentBackGrabsNothingOnTheWay()
    {
        Host.Start("CameleonTongueLevelManager");
        Host.Run("click eatCD");
        Host.Run("touch tongueTop bg");
        Host.Run("touch tongueTop wood");
        Assert.False(Host.Find("wood").GetComponent<SpringJoint2D>().enabled);
    }
}
