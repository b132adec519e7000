// Scene of BirdsSelection: three-digit sums and differences with birds, answered units first on a pad of ten keys.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Builds the bird scene by filling the fields of the BirdsSelection component. Names such as
    /// "h", "t", "u" and "digit" repeat under first, second and answer, so only the parent tells
    /// those objects apart.
    /// </summary>
    public static void BirdsSelection()
    {
        MainCamera();
        BirdsSelection game = Obj<BirdsSelection>("game");
        Clips(game);
        game.lifes = Lives();
        game.back = Obj("back");
        game.Pasari = Obj("Pasari");
        // Six birds are made under Pasari, and the same array is handed to the Birds component on
        // Pasari, so both components work on one set of objects.
        game.birds = Sequence("bird", game.Pasari, 6);
        game.Pasari.AddComponent<Birds>().birds = game.birds;
        // The ten keys have no parent (null), and each key gets a BoxCollider2D.
        game.numPad = Pad<BoxCollider2D>("pad", null, 10);
        game.punchSmothFX = Effect("punchSmothFX").gameObject;
        game.StarsYelowFX = Effect("StarsYelowFX").gameObject;
        // "operation": first (h t u) op (0 +, 1 -) second (h t u) = answer (h t u), each place with a blank
        game.boxOperation = Obj("operation");
        GameObject first = Obj("first", game.boxOperation), second = Obj("second", game.boxOperation);
        game.firstNumberSute = Sequence("h", first);
        game.FirstnumbersZeci = Sequence("t", first);
        game.FirstNumbersUnitati = Sequence("u", first);
        game.operators = Sequence("op", game.boxOperation, 2);
        game.secondNumberSute = Sequence("h", second);
        game.SecondNumbersZeci = Sequence("t", second);
        game.SecondNumbersUnitati = Sequence("u", second);
        ResultIndex answer = Obj<ResultIndex>("answer", game.boxOperation);
        // A chained assignment sets both the gap between disappearances and the disappear time to
        // half a second.
        answer.timeBetweenDisappears = answer.disappearTime = 0.5f;
        // Index 0, 1 and 2 are hundreds, tens and units, and each blank uses the same index as its
        // place. ResultIndex receives both arrays, and the three digit sequences below are made
        // under these same place objects.
        game.ResultNumbers = new[] { Obj("h", answer.gameObject), Obj("t", answer.gameObject), Obj("u", answer.gameObject) };
        game.backWell = new[] { Obj("blank0", answer.gameObject), Obj("blank1", answer.gameObject), Obj("blank2", answer.gameObject) };
        answer.number = game.ResultNumbers;
        answer.backWell = game.backWell;
        game.ResultNumbersSute = Sequence("digit", game.ResultNumbers[0]);
        game.ResultNumbersZeci = Sequence("digit", game.ResultNumbers[1]);
        game.ResultNumberUnitati = Sequence("digit", game.ResultNumbers[2]);
        game.CorectAnswerBlocks = new GameObject[6];
        game.GoToPosition = new GameObject[6];
        // Makes six pairs: block i at (i, -4) and goal i at (i, 4), so each block sits straight
        // below its goal, eight units away.
        for (int i = 0; i < 6; i++)
        {
            game.CorectAnswerBlocks[i] = Obj("block" + i, null, i, -4);
            game.GoToPosition[i] = Obj("goal" + i, null, i, 4);
        }
    }
}
