// Tests of MultiplyNumbers: the cells a_b_product answer the question a x b.
using Xunit;

public class MultiplyNumbersTests
{
    /// <summary>
    /// Cell names carry both factors and their product, e.g. Cell(3, 4) is 3_4_12.
    /// </summary>
    static string Cell(int a, int b) => a + "_" + b + "_" + a * b;

    [Fact]
    public void RightCellsWinAfterSix()
    {
        Host.Start("MultiplyNumbers");
        for (int round = 0; round < 6; round++)
        {
            Host.Run("click " + Cell(Play.Number("first"), Play.Number("second")));
            Host.Run("wait 1");
        }
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void WrongCellCostsALife()
    {
        Host.Start("MultiplyNumbers");
        // For a first factor from 1 to 10, % 10 + 1 always gives a different one, e.g. 10 becomes
        // 1.
        Host.Run("click " + Cell(Play.Number("first") % 10 + 1, Play.Number("second")));
        Assert.Equal(2, Play.Lives());
    }
}
