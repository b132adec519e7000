// Tests of RobotGeom: the robot with the cannon's figure is the answer.
using System.Linq;
using UnityEngine;
using Xunit;

public class RobotGeomTests
{
    static string Robot(bool right)
    {
        int shown = Play.Seq("cannon/figure");
        return Host.Find("robots").transform.Cast<Transform>().Select(t => t.name).First(r => (Play.Seq(r + "/figure") == shown) == right);
    }

    [Fact]
    public void RightRobotsWinAfterFour()
    {
        Host.Start("RobotGeom");
        for (int round = 0; round < 4; round++)
        {
            Host.Run("click " + Robot(true));
            Host.Run("wait 4");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void WrongRobotCostsALife()
    {
        Host.Start("RobotGeom");
        Host.Run("click " + Robot(false));
        Assert.Equal(2, Play.Lives());
    }
}
