/*
 * Plays BirdsSelection by reading both numbers and the operation from their digit sequences,
 * working out the sum or difference and clicking its three digit keys, units first.
 */
using Xunit;

public class BirdsSelectionTests
{
    static int Number(string box) => Play.Seq(box + "/h") * 100 + Play.Seq(box + "/t") * 10 + Play.Seq(box + "/u");

    /// <summary>Types the result of the sum or difference on screen, plus extra, units first.</summary>
    static void Answer(int extra = 0)
    {
        int n = (Play.Seq("operation/op") == 0 ? Number("first") + Number("second") : Number("first") - Number("second")) + extra;
        foreach (int digit in new[] { n % 10, n / 10 % 10, n / 100 % 10 }) Host.Run("click pad" + digit);
    }

    [Fact]
    public void SixRightAnswersWin()
    {
        Host.Start("BirdsSelection");
        for (int r = 0; r < 6; r++)
        {
            Answer();
            Host.Run("wait 3.1");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void WrongAnswerCostsALife()
    {
        Host.Start("BirdsSelection");
        // Adding 100 changes only the hundreds key, so 47 is typed as 147 and the answer is wrong.
        Answer(100);
        Assert.Equal(2, Play.Lives());
    }
}
