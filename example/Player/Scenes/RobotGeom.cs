// Scene of RobotGeom: four robots, each with a geometric figure; the cannon shows a figure, click the robot that has it.
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void RobotGeom()
    {
        MainCamera();
        RobotGeom game = Obj<RobotGeom>("game");
        Clips(game);
        game.lifes = Lives();
        game.TonBzzFX = Prefab("TonBzzFX");
        game.Tun = Obj("cannon", null, 0, -4);
        game.InstancePosition = Obj("muzzle", game.Tun, 0, 1);
        // The cannon and each robot get five figure children, so one figure index is in range on
        // both.
        game.tunFiguresSequence = Sequence("figure", game.Tun, 5);
        GameObject robots = Obj("robots");
        game.Robots = new GameObject[4];
        game.RobotSequence = new ObjectSequence[4];
        game.formeGeometricPosition = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            // Robots at x -6, -2, 2, 6 (i * 4 - 6), all under one parent.
            GameObject robot = game.Robots[i] = Obj("robot" + i, robots, i * 4 - 6, 2);
            robot.AddComponent<BoxCollider2D>();
            // Zero gravity keeps the body from falling while it still moves by its velocity.
            robot.AddComponent<Rigidbody2D>().gravityScale = 0;
            robot.AddComponent<RobotKill>();
            game.RobotSequence[i] = Sequence("figure", robot, 5);
            game.formeGeometricPosition[i] = Sequence("slot", robot, 5, 0, -1);
        }
        // The same array object as Robots, not a copy: a change through one shows in the other.
        game.robotColliders = game.Robots;
    }
}
