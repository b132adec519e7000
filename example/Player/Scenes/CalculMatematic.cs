// Scene of CalculMatematic: three-digit sums and differences answered units first on a pad; then six clicks on the robot.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Builds the robot sum scene. Unlike BirdsSelection, the operand digits are never stored in
    /// fields, and the robot is given a collider.
    /// </summary>
    public static void CalculMatematic()
    {
        MainCamera();
        CalculMatematic game = Obj<CalculMatematic>("game");
        Clips(game);
        game.lifes = Lives();
        game.frame = Obj("frame");
        // NumberPad returns the key colliders and also writes the pad object into numPad through
        // its out parameter.
        game.NumPadColider = NumberPad<BoxCollider2D>(out game.numPad);
        // "operation": left (h t u) op (0 +, 1 -) right (t u) = answer (h t u), each place with a blank
        game.OperationObject = Obj("operation");
        game.operationBoxLeft = Obj("left", game.OperationObject);
        // No field keeps these place sequences, so they exist only as children of left. The right
        // operand below gets only tens and units, so it can show at most two digits.
        foreach (string place in new[] { "h", "t", "u" }) Sequence(place, game.operationBoxLeft);
        game.operators = Sequence("op", game.OperationObject, 2);
        game.operationBoxRight = Obj("right", game.OperationObject);
        foreach (string place in new[] { "t", "u" }) Sequence(place, game.operationBoxRight);
        TranformObject answer = Obj<TranformObject>("answer", game.OperationObject);
        answer.timeBetweenDisappears = answer.disappearTime = 0.5f;
        // The answer uses the BirdsSelection layout: places hundreds, tens, units at index 0 to 2,
        // with blanks at the same indices, and both arrays are passed to the TranformObject.
        game.NumbersResult = new[] { Obj("h", answer.gameObject), Obj("t", answer.gameObject), Obj("u", answer.gameObject) };
        game.BackWell = new[] { Obj("blank0", answer.gameObject), Obj("blank1", answer.gameObject), Obj("blank2", answer.gameObject) };
        answer.number = game.NumbersResult;
        answer.backWell = game.BackWell;
        game.ResultNumbersSute = Sequence("digit", game.NumbersResult[0]);
        game.ResultNumbersZeci = Sequence("digit", game.NumbersResult[1]);
        game.ResultNumberUnitati = Sequence("digit", game.NumbersResult[2]);
        game.Bullets = new GameObject[6];
        // The six bullets sit in a row at x 0 to 5 and y 3.
        for (int i = 0; i < 6; i++) game.Bullets[i] = Obj("bullet" + i, null, i, 3);
        game.Robot = Obj("robot");
        // Without a collider on the robot, nothing could register the six clicks the scene relies
        // on.
        game.Robot.AddComponent<PolygonCollider2D>();
        game.RobotLife = Obj("robotLife");
        game.RobotBottomPosition = new GameObject[7];
        // With x = i - 3, the seven bottom positions run from -3 to 3 around the centre, all at y
        // -4.
        for (int i = 0; i < 7; i++) game.RobotBottomPosition[i] = Obj("bottom" + i, null, i - 3, -4);
        game.PunchSpikyFX = Effect("PunchSpikyFX").gameObject;
    }
}
