// Scene of MathDivision: six divisions one after the other, answered on a pad of ten keys; the robot climbs a layer each.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void MathDivision()
    {
        MainCamera();
        MathDivision game = Obj<MathDivision>("game");
        Clips(game);
        game.lifes = Lives();
        game.padColliders = NumberPad<BoxCollider2D>(out game.numberPad);
        game.Robot = Obj("robot");
        game.StrechFX = Effect("StrechFX").gameObject;
        // equation i: "eqi/dividend/tens units" : "eqi/divisor/digit" = "eqi/result/digit"
        game.operand = new GameObject[6];
        game.FirstNumberEquations = new GameObject[6];
        game.SecondNumberEquations = new GameObject[6];
        game.RezultatNumbers = new GameObject[6];
        game.RezultatIndex = new SelbeRio.Visual.ObjectSequence[6];
        game.layers = new GameObject[6];
        game.RobotPosition = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Equation i and layer i both sit at (0, i). Robot position i is at (0, i + 1), one
            // unit above its layer.
            GameObject eq = game.operand[i] = Obj("eq" + i, null, 0, i);
            game.FirstNumberEquations[i] = Obj("dividend", eq);
            Sequence("tens", game.FirstNumberEquations[i]);
            Sequence("units", game.FirstNumberEquations[i]);
            game.SecondNumberEquations[i] = Obj("divisor", eq);
            Sequence("digit", game.SecondNumberEquations[i]);
            game.RezultatNumbers[i] = Obj("result", eq);
            // Only the result digit is kept for each equation. The dividend and divisor sequences
            // exist only as children.
            game.RezultatIndex[i] = Sequence("digit", game.RezultatNumbers[i]);
            game.layers[i] = Obj("layer" + i, null, 0, i);
            game.RobotPosition[i] = Obj("pos" + i, null, 0, i + 1);
        }
    }
}
