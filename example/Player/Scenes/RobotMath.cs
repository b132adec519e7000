// Scene of RobotMath: four robots showing two-digit numbers; click the one that shows the product a x b.
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void RobotMath()
    {
        MainCamera();
        RobotMath game = Obj<RobotMath>("game");
        Clips(game);
        game.lifeHUD = Lives();
        game.goodEffectPrefab = Effect("goodEffect");
        // Each factor is one ten-child sequence, while the result is split into units and tens
        // below.
        game.firstPartBigNumber = Sequence("first", null, 10, -2, 4);
        game.secondPartBigNumber = Sequence("second", null, 10, 0, 4);
        GameObject result = Obj("result", null, 2, 4);
        game.resultPartBigNumbers = new[] { Sequence("units", result), Sequence("tens", result) };
        game.robots = new GameObject[4];
        game.robotAnimators = new Animator[4];
        game.robotNumbers = new MultiDimensionalSpriteArray[4];
        for (int i = 0; i < 4; i++)
        {
            // Robots at x -4.5, -1.5, 1.5, 4.5 (i * 3 - 4.5), all on y -1.
            GameObject robot = game.robots[i] = Obj("robot" + i, null, i * 3 - 4.5f, -1);
            robot.AddComponent<BoxCollider2D>();
            robot.AddComponent<RobotController>();
            game.robotAnimators[i] = robot.AddComponent<Animator>();
            // Disabled at build, so it plays nothing until something enables it.
            game.robotAnimators[i].enabled = false;
            // Units come before tens, the same order as resultPartBigNumbers, so element k is the
            // same digit place in both.
            game.robotNumbers[i] = new MultiDimensionalSpriteArray { elements = new[] { Sequence("units", robot), Sequence("tens", robot) } };
        }
    }
}
