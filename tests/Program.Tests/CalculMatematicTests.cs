/*
 * Drives CalculMatematic by reading a three-digit left number, a two-digit right number and the
 * operation from digit sequences, then clicking the result's keys units first. Six right answers
 * with a pause after each bring the robot out. The tests then hit the robot six times to win,
 * follow its x position over the seven bottom markers, or type an answer off by a hundred to lose
 * a life.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CalculMatematicTests
{
    /// <summary>The result of the sum or difference on screen.</summary>
    static int Answer()
    {
        int left = Play.Seq("left/h") * 100 + Play.Seq("left/t") * 10 + Play.Seq("left/u");
        int right = Play.Seq("right/t") * 10 + Play.Seq("right/u");
        return Play.Seq("operation/op") == 0 ? left + right : left - right;
    }

    /// <summary>Types a number units first, then tens, then hundreds.</summary>
    static void Type(int n)
    {
        foreach (int digit in new[] { n % 10, n / 10 % 10, n / 100 % 10 }) Host.Run("click pad" + digit);
    }

    /// <summary>Answers the six operations right; the robot then comes out.</summary>
    static void SixRightAnswers()
    {
        for (int r = 0; r < 6; r++)
        {
            Type(Answer());
            Host.Run("wait 1.2");
        }
    }

    [Fact]
    public void SixRightAnswersThenSixHitsOnTheRobotWin()
    {
        Host.Start("CalculMatematic");
        SixRightAnswers();
        for (int i = 0; i < 6; i++) Host.Run("click robot");
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void TheRobotRisesStraightFromEachOfItsSevenPlacesOnceBeforeAnyAgain()
    {
        Host.Start("CalculMatematic", 1);
        SixRightAnswers();
        float[] bottoms = Enumerable.Range(0, 7).Select(i => Host.Find("bottom" + i).transform.position.x).ToArray();
        List<float> places = new List<float>();
        while (places.Count < 7)
        {
            float x = Host.Find("robot").transform.position.x;
            Assert.Contains(x, bottoms);
            // A place is recorded only when the robot's x differs from the last recorded one, so
            // many samples taken at one bottom count once.
            if (places.Count == 0 || places[places.Count - 1] != x) places.Add(x);
            Host.Run("wait 0.1");
        }
        // Seven recorded places that are all distinct mean no bottom was used a second time before
        // every bottom had been used once.
        Assert.Equal(7, places.Distinct().Count());
    }

    [Fact]
    public void WrongAnswerCostsALife()
    {
        Host.Start("CalculMatematic");
        Type(Answer() + 100);
        Assert.Equal(2, Play.Lives());
    }
}
