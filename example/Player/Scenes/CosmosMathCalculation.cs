// Scene of CosmosMathCalculation: three kinds of division answered on a pad of ten keys.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void CosmosMathCalculation()
    {
        MainCamera();
        CosmosMathCalculation game = Obj<CosmosMathCalculation>("game");
        Clips(game);
        game.lifes = Lives();
        // These pad keys get CircleCollider2D, where the other pad scenes use BoxCollider2D.
        game.padColliders = NumberPad<CircleCollider2D>(out game.NumPad);

        GameObject operations = Obj("operations");
        game.operationSequence = operations;
        // The three children hold the three kinds of division. The children array is read at 0, 1
        // and 2 below, which needs this count of 3.
        game.operationsIndex = Sequence("operationsIndex", operations, 3);
        GameObject first = game.operationsIndex.children[0], second = game.operationsIndex.children[1], third = game.operationsIndex.children[2];
        // first: ab : c = ?
        game.firstNumberFromFirstOperation = new[] { Sequence("tens", first), Sequence("units", first) };
        game.SecondNumberFromFirstOperation = Sequence("divisor", first);
        // In each kind, the unknown gets a holder object kept in a field, with its digit sequence
        // inside: the result here, the divisor in the second kind and both dividend digits in the
        // third. Known numbers are sequences placed directly under their operation.
        game.firstResultFOActive = Obj("result", first);
        game.rezultatfromFO = Sequence("digit", game.firstResultFOActive);
        game.firstOperationSigns = new[] { Obj<SpriteRenderer>("div", first), Obj<SpriteRenderer>("eq", first) };
        // second: ab : ? = c
        game.FirstNumberFromSecondOperation = new[] { Sequence("tens", second), Sequence("units", second) };
        game.secondNumberSOActive = Obj("divisor", second);
        game.secondNumberSO = Sequence("digit", game.secondNumberSOActive);
        game.rezultatFromSO = Sequence("quotient", second);
        game.secondOperationSigns = new[] { Obj<SpriteRenderer>("div", second), Obj<SpriteRenderer>("eq", second) };
        // third: ?? : b = c
        game.thirdNumberSetActive = new[] { Obj("tens", third), Obj("units", third) };
        game.firstNumberFromThirdOperation_1 = Sequence("digit", game.thirdNumberSetActive[0]);
        game.firstNumberFromThirdOperation_2 = Sequence("digit", game.thirdNumberSetActive[1]);
        game.SecondNumberFromThirdOperation = Sequence("divisor", third);
        game.rezultatFromTO = Sequence("quotient", third);
        game.thirdOperationSigns = new[] { Obj<SpriteRenderer>("div", third), Obj<SpriteRenderer>("eq", third) };
        // operationToFade_1 is made at the root, outside operations.
        game.operationToFade_1 = Obj("operationToFade_1");
    }
}
