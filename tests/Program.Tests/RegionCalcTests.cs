// Tests of RegionCalc: solving every map then picking the three highest wins; a wrong answer costs a life.
using System.Linq;
using UnityEngine;
using Xunit;

public class RegionCalcTests
{
    /// <summary>The result of the calculation on map i, worked out from its question ("a+b" or "a-b").</summary>
    static int Result(int i)
    {
        string calc = Host.Find("map" + i + "/calc").GetComponent<CalculationDiplay>().calculation;
        // Split on either sign: "128+35" gives 128 and 35.
        int[] n = calc.Split('+', '-').Select(int.Parse).ToArray();
        return calc.Contains('+') ? n[0] + n[1] : n[0] - n[1];
    }

    /// <summary>
    /// The first of ans0 to ans3 whose number does, or does not, equal the result.
    /// </summary>
    static string Choice(bool right, int result) =>
        Enumerable.Range(0, 4).Select(i => "ans" + i).First(a => (Host.Find(a).GetComponent<NumberDisplay>().number == result) == right);

    [Fact]
    public void SolvingEveryMapThenPickingTheHighestWins()
    {
        Host.Start("RegionCalc");
        for (int i = 0; i < 5; i++)
        {
            Host.Run("click map" + i);
            Host.Run("click " + Choice(true, Result(i)));
            Host.Run("wait 1.5");
        }
        // highest first; a map turns green when it was the right one (on a tie, the next of equal result is tried)
        int[] byResult = Enumerable.Range(0, 5).OrderByDescending(Result).ToArray();
        for (int k = 0; k < 3; k++)
        {
            // Only maps still white are tried. The break moves on to the next k once one turns.
            foreach (int i in byResult.Where(i => Host.Find("map" + i).GetComponent<SpriteRenderer>().color == Color.white))
            {
                Host.Run("click map" + i);
                if (Host.Find("map" + i).GetComponent<SpriteRenderer>().color != Color.white) break;
            }
        }
        Assert.True(Play.Said("die(1)"));
        // Winning must not add a second MapMouseEvent under map0.
        Assert.Single(Host.Find("map0").GetComponentsInChildren<MapMouseEvent>());
        // the maps left white take no more clicks
        foreach (int i in byResult) Host.Run("click map" + i);
        // The extra clicks must neither say the win again nor cost a life, so all three lives
        // remain.
        Assert.Single(Engine.Output, "die(1)");
        Assert.Equal(3, Play.Lives());
    }

    [Fact]
    public void DisplaysFollowTheValuesSetInCode()
    {
        Host.Start("RegionCalc");
        CalculationDiplay calc = Host.Find("map0/calc").GetComponent<CalculationDiplay>();
        // 8 + 5 = 13 carries out of the units, so hasTrecere must be set.
        calc.calculation = "128+35";
        Host.Run("wait 0.1");
        Assert.True(calc.hasTrecere);
        NumberDisplay a = Host.Find("map0/calc/a").GetComponent<NumberDisplay>();
        // A zero must show no digits at all.
        a.number = 0;
        Host.Run("wait 0.1");
        Assert.DoesNotContain(a.renderers, r => r.gameObject.activeSelf);
    }

    [Fact]
    public void WrongAnswerCostsALife()
    {
        Host.Start("RegionCalc");
        Host.Run("click map2");
        Host.Run("click " + Choice(false, Result(2)));
        Assert.Equal(2, Play.Lives());
        Assert.True(Play.Said("Bad click"));
    }
}
