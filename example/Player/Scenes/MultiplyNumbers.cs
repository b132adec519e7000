// Scene of MultiplyNumbers: a multiplication table whose cells "a_b_product" answer the question a x b shown above it.
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void MultiplyNumbers()
    {
        MainCamera();
        MultiplyNumbers game = Obj<MultiplyNumbers>("game");
        Clips(game);
        game.lifeHUD = Lives();
        game.goodEffectPrefab = Effect("goodEffect");
        game.badRobotPrefab = Prefab("badRobot");
        GameObject first = Obj("first", null, -2, 4), second = Obj("second", null, 0, 4), result = Obj("result", null, 2, 4);
        game.firstPartBigNumbers = new[] { Sequence("units", first), Sequence("tens", first) };
        game.secondPartBigNumbers = new[] { Sequence("units", second), Sequence("tens", second) };
        // Three digit places for the product against two for each factor, since 10 x 10 = 100
        // needs a hundreds digit.
        game.resultPartBigNumbers = new[] { Sequence("units", result), Sequence("tens", result), Sequence("hundreds", result) };
        GameObject table = Obj("table");
        game.numbers = new GameObject[100];
        for (int a = 1; a <= 10; a++)
        {
            for (int b = 1; b <= 10; b++)
            {
                // The name spells both factors and the product, for a = 3, b = 4 "3_4_12"; b is
                // passed as x and -a as y, so rows go down as a grows.
                GameObject cell = Obj(a + "_" + b + "_" + a * b, table, b, -a);
                cell.AddComponent<BoxCollider2D>();
                // Row-major slot: a = 3, b = 4 gives 2 * 10 + 3 = 23; a and b running 1..10 fill
                // slots 0 to 99 once each.
                game.numbers[(a - 1) * 10 + b - 1] = cell;
            }
        }
    }
}
