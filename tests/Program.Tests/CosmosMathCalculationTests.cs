/*
 * Solves CosmosMathCalculation's seven questions from the digit sequences on screen, with
 * operationsIndex choosing the kind of question. Kinds 0 and 1 divide a two-digit number by the
 * shown divisor or quotient and give one key; kind 2 multiplies them and gives tens then units,
 * e.g. 6 and 7 give 42, clicking pad4 then pad2.
 */
using UnityEngine;
using Xunit;

public class CosmosMathCalculationTests
{
    /// <summary>The keys that answer the question on screen.</summary>
    static int[] Answer()
    {
        int op = Play.Seq("operationsIndex");
        if (op == 0)
        {
            int dividend = Play.Seq("operationsIndex/0/tens") * 10 + Play.Seq("operationsIndex/0/units");
            return new[] { dividend / Play.Seq("operationsIndex/0/divisor") };
        }
        if (op == 1)
        {
            int dividend = Play.Seq("operationsIndex/1/tens") * 10 + Play.Seq("operationsIndex/1/units");
            return new[] { dividend / Play.Seq("operationsIndex/1/quotient") };
        }
        int product = Play.Seq("operationsIndex/2/divisor") * Play.Seq("operationsIndex/2/quotient");
        return new[] { product / 10, product % 10 };
    }

    [Fact]
    public void RightAnswersWinAfterSeven()
    {
        Host.Start("CosmosMathCalculation");
        for (int round = 0; round < 7; round++)
        {
            foreach (int key in Answer()) Host.Run("click pad" + key);
            Host.Run("wait 1.2");
        }
        Assert.True(Play.Said("die(1)"));
    }
}
