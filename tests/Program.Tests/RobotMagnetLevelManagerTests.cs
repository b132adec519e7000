// Plays RobotMagnetLevelManager: the button of the colour the magnet does not show sends the robot onto the bad robot.
using UnityEngine;
using Xunit;

public class RobotMagnetLevelManagerTests
{
    [Fact]
    public void TheOtherColourSendsTheRobotOntoTheBadRobot()
    {
        Host.Start("RobotMagnetLevelManager");
        // magnet is 0 or 1 here, so 1 minus it picks the other colour: magnet 0 clicks btn1.
        Host.Run("click btn" + (1 - Play.Seq("magnet")));
        Assert.True(Host.Find("robot").GetComponent<Rigidbody2D>().velocity.x > 0);
        Host.Run("touch robot bad_robot");
        Host.Run("wait 1");
        Assert.True(Play.Said("die(1)"));
    }
}
