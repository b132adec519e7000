// Scene of RegionCalc: five maps each with a calculation; solve each on four answers, then click the three highest in order.
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void RegionCalc()
    {
        // A number shown by digits renderers named d0 .. d(digits-1).
        static NumberDisplay Number(string name, GameObject parent, int digits, float x = 0, float y = 0)
        {
            NumberDisplay display = Obj<NumberDisplay>(name, parent, x, y);
            // Digits sit 0.5 apart from x 0: with digits = 3, d0, d1 and d2 land at 0, 0.5 and 1.
            display.renderers = Enumerable.Range(0, digits).Select(i => Obj<SpriteRenderer>("d" + i, display.gameObject, i * 0.5f)).ToArray();
            // Sprite i is named after digit i, so an index into numberSprites is the digit itself.
            display.numberSprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
            return display;
        }

        // a op b, and = c when hasResult.
        static CalculationDiplay Calc(string name, GameObject parent, bool hasResult, float x = 0, float y = 0)
        {
            CalculationDiplay calc = Obj<CalculationDiplay>(name, parent, x, y);
            calc.HasResult = hasResult;
            // The operands go two units apart, a at 0, b at 2 and c at 4 when hasResult, each
            // three digits wide; the operator sits at 1.5, between a and b.
            calc.calcElements = (hasResult ? new[] { "a", "b", "c" } : new[] { "a", "b" }).Select((n, i) => Number(n, calc.gameObject, 3, i * 2)).ToArray();
            calc.operatorRenderer = Obj<SpriteRenderer>("op", calc.gameObject, 1.5f);
            calc.operators = new[] { new Sprite { name = "+" }, new Sprite { name = "-" } };
            return calc;
        }

        MainCamera();
        RegionCalc game = Obj<RegionCalc>("game");
        Clips(game);
        game.lifes = Lives();
        game.BigAnswerPrefab = Number("bigAnswer", null, 3);
        Engine.MarkPrefab(game.BigAnswerPrefab);
        game.allMaps = new MathMap[5];
        for (int i = 0; i < game.allMaps.Length; i++)
        {
            // Maps line up at x -6, -3, 0, 3, 6 (i * 3 - 6), all on y 2.
            MathMap map = game.allMaps[i] = Obj<MathMap>("map" + i, null, i * 3 - 6, 2);
            map.gameObject.AddComponent<PolygonCollider2D>();
            map.calc = Calc("calc", map.gameObject, false);
            map.flyTarget = Obj("slot", map.gameObject, 0, -1).transform;
        }
        // One child per map, the count taken from allMaps so the two keep the same length.
        game.smallMaps = Sequence("smallMaps", null, game.allMaps.Length, -6, -2);
        game.currentCalc = Calc("bigCalc", null, true, 0, -2);
        game.currentCalc.calculation = "100+10=110";
        game.answerChoices = new NumberDisplay[4];
        for (int i = 0; i < 4; i++)
        {
            // Four answers at x -4, -1, 2, 5, each four digits wide, one digit more than the
            // calculation's numbers.
            game.answerChoices[i] = Number("ans" + i, null, 4, i * 3 - 4, -4);
            game.answerChoices[i].gameObject.AddComponent<BoxCollider2D>();
            game.answerChoices[i].gameObject.SetActive(false);
        }
        // The small maps, the big calculation and the answers all start inactive, while the five
        // maps stay active.
        game.smallMaps.gameObject.SetActive(false);
        game.currentCalc.gameObject.SetActive(false);
    }
}
