// Tests of RobotGeom: the robot with the cannon's figure is the answer.
using System.Linq;
using UnityEngine;
using Xunit;

public class RobotGeomTests
{
    static string[] Robots(bool right)
    {
        int shown = Play.Seq("cannon/figure");
        // The children of robots whose figure index does, or does not, match the cannon's.
        return Host.Find("robots").transform.Cast<Transform>().Select(t => t.name).Where(r => (Play.Seq(r + "/figure") == shown) == right).ToArray();
    }

    static string Robot(bool right) => Robots(right)[0];

    [Fact]
    public void RightRobotsWinAfterFour()
    {
        Host.Start("RobotGeom", 4); // the last figure is 1, which the end also takes from the figures left
        for (int round = 0; round < 4; round++)
        {
            Host.Run("click " + Robot(true));
            Host.Run("wait 4");
        }
        Assert.True(Play.Said("die(1)"));
        Assert.DoesNotContain(Engine.Output, line => line.Contains("Exception")); // no figure is drawn after the end
    }

    [Fact]
    public void LostGameTakesNoMoreClicks()
    {
        Host.Start("RobotGeom");
        // Clicking every wrong robot loses the game. The right click that follows must then go
        // unanswered.
        foreach (string robot in Robots(false)) Host.Run("click " + robot);
        Host.Run("click " + Robot(true));
        Assert.True(Play.Said("die(0)"));
        Assert.False(Play.Said("Good Click"));
    }

    [Fact]
    public void WrongRobotCostsALife()
    {
        Host.Start("RobotGeom");
        Host.Run("click " + Robot(false));
        Assert.Equal(2, Play.Lives());
    }
}
