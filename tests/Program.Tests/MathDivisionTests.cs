/*
 * Plays MathDivision's six equations by dividing each two-digit dividend, read from its digit
 * sequences, by its divisor and clicking that key; one key higher, with 9 wrapping to 0, must cost
 * a life.
 */
using Xunit;

public class MathDivisionTests
{
    /// <summary>The key that answers equation r.</summary>
    static int Answer(int r) =>
        (Play.Seq($"eq{r}/dividend/tens") * 10 + Play.Seq($"eq{r}/dividend/units")) / Play.Seq($"eq{r}/divisor/digit");

    [Fact]
    public void SixRightAnswersWin()
    {
        Host.Start("MathDivision");
        for (int r = 0; r < 6; r++)
        {
            Host.Run("click pad" + Answer(r));
            Host.Run("wait 3.1");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void WrongAnswerCostsALife()
    {
        Host.Start("MathDivision");
        Host.Run("click pad" + (Answer(0) + 1) % 10);
        Assert.Equal(2, Play.Lives());
    }
}
