// Scene of NumbersDivision: six divisions made at start, answered one after the other on a pad of ten keys; no lives.
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void NumbersDivision()
    {
        MainCamera();
        NumbersDivision game = Obj<NumbersDivision>("game");
        game.PadCiliders = NumberPad<BoxCollider2D>(out game.NumPad);
        game.Robot = Obj("robot");
        game.StrechPsFx = Effect("StrechPsFx").gameObject;
        // operation i: "opi/tens units" : "opi/divisor" = "opi/result/digit"
        // the end shows one operation more than the six asked: DisabledOperations[6]
        game.DisabledOperations = new GameObject[7];
        game.DisabledOperations[6] = Obj("end");
        game.LeftZeciNumbers = new ObjectSequence[6];
        game.LeftUnitatiNumbers = new ObjectSequence[6];
        game.RightNumbers = new ObjectSequence[6];
        game.hideRezultat = new GameObject[6];
        game.NumberResul = new ObjectSequence[6];
        game.Layers = new GameObject[6];
        game.RobotPositions = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject op = game.DisabledOperations[i] = Obj("op" + i, null, 0, i);
            game.LeftZeciNumbers[i] = Sequence("tens", op);
            game.LeftUnitatiNumbers[i] = Sequence("units", op);
            game.RightNumbers[i] = Sequence("divisor", op);
            game.hideRezultat[i] = Obj("result", op);
            game.NumberResul[i] = Sequence("digit", game.hideRezultat[i]);
            game.Layers[i] = Obj("layer" + i, null, 0, i);
            game.RobotPositions[i] = Obj("pos" + i, null, 0, i + 1);
        }
    }
}
