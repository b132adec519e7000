/*
 * Answers NumbersDivision's six operations by dividing each two-digit number by its divisor, then
 * expects the end message and pad0's collider turned off.
 */
using UnityEngine;
using Xunit;

public class NumbersDivisionTests
{
    [Fact]
    public void SixRightAnswersEndTheGame()
    {
        Host.Start("NumbersDivision");
        for (int r = 0; r < 6; r++)
        {
            Host.Run("click pad" + (Play.Seq($"op{r}/tens") * 10 + Play.Seq($"op{r}/units")) / Play.Seq($"op{r}/divisor"));
            Host.Run("wait 2.1");
        }
        Assert.True(Play.Said("END GAME, GOOD"));
        Assert.False(Host.Find("pad0").GetComponent<BoxCollider2D>().enabled);
    }
}
