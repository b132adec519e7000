// Tests of GolfInTheNight: the asked angle wins each question; a short shot costs a life.
using System;
using System.Globalization;
using Xunit;

public class GolfInTheNightTests
{
    /// <summary>Drags the bat (at the origin) to point at that angle, and releases it.</summary>
    static void Swing(double degrees)
    {
        double a = degrees * Math.PI / 180;
        // The bat is at the origin, so a point 2 units out at the angle aims it: 90° drags to 0,2.
        // The invariant culture keeps a dot as the decimal point, because the comma separates the
        // two coordinates.
        Host.Run(string.Format(CultureInfo.InvariantCulture, "drag bat {0:F3},{1:F3}", 2 * Math.Cos(a), 2 * Math.Sin(a)));
    }

    /// <summary>The angle that the question on screen asks for.</summary>
    static double Angle()
    {
        int kind = Play.Seq("askText"), text = Play.Seq("askText/" + kind);
        if (kind == 0) return 270;
        if (kind == 1) return text == 0 ? 317 : 223;
        return text == 0 ? 2 : 177;
    }

    [Fact]
    public void RightAnglesWinThreeQuestions()
    {
        Host.Start("GolfInTheNight");
        for (int question = 0; question < 3; question++)
        {
            Swing(Angle());
            Host.Run("wait 9");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void ShortShotCostsALife()
    {
        Host.Start("GolfInTheNight");
        Swing(45);
        Host.Run("wait 6");
        Assert.Equal(2, Play.Lives());
    }
}
