// Tests of FindCityCoordonates: four right coordinates win; a wrong one costs a life.
using Xunit;

public class FindCityCoordonatesTests
{
    /// <summary>Waits until the next coordinate shows, then types hundreds, tens and units (each changed by wrong).</summary>
    static void Type(int wrong = 0)
    {
        Host.Run("wait 1");
        while (!Host.Find("coord").activeSelf) Host.Run("wait 0.2");
        foreach (string row in new[] { "hundreds", "tens", "units" })
        {
            // (d - 1 + wrong) % 9 + 1 keeps the key in 1..9, so digit 9 with wrong 1 becomes 1,
            // not 10. The key is the row's first letter plus that digit.
            Host.Run("click " + row[0] + ((Play.Seq("coord/" + row) - 1 + wrong) % 9 + 1));
        }
    }

    [Fact]
    public void FourRightCoordinatesWin()
    {
        Host.Start("FindCityCoordonates");
        for (int i = 0; i < 4; i++) Type();
        Host.Run("wait 1");
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void WrongCoordinateCostsALife()
    {
        Host.Start("FindCityCoordonates");
        Type(wrong: 1);
        Assert.True(Play.Said("BAD MATCH"));
        Assert.Equal(2, Play.Lives());
    }
}
