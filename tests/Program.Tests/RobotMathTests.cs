// Tests of RobotMath: the robot that shows the product a x b is the answer.
using System.Linq;
using Xunit;

public class RobotMathTests
{
    static string Robot(bool right)
    {
        // For example, 6 and 7 give 42, which is compared with each robot's shown number.
        int product = Play.Seq("first") * Play.Seq("second");
        // First throws when no robot of the asked kind is among robot0 to robot3.
        return Enumerable.Range(0, 4).Select(i => "robot" + i).First(r => (Play.Number(r) == product) == right);
    }

    [Fact]
    public void RightRobotsWinAfterSix()
    {
        Host.Start("RobotMath");
        for (int round = 0; round < 6; round++)
        {
            Host.Run("click " + Robot(true));
            Host.Run("wait 3");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void WrongRobotCostsALife()
    {
        Host.Start("RobotMath");
        Host.Run("click " + Robot(false));
        Assert.Equal(2, Play.Lives());
    }
}
