// Scene of RobotMagnetLevelManager: colour buttons and the up/down keys push the robot past a building onto the bad robot.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void RobotMagnetLevelManager()
    {
        MainCamera();
        RobotMagnetLevelManager game = Obj<RobotMagnetLevelManager>("game");
        Clips(game);
        // The magnet, robot, buttons, building and bad robot are all built under this level's
        // object; game.levels holds just this one level.
        RobotMagnet level = Prefab("level").AddComponent<RobotMagnet>();
        level.goodEffectPrefab = Effect("goodEffect");
        level.magnet = Sequence("magnet", level.gameObject, 2, -6, 0);
        level.robot = Obj("robot", level.gameObject, -4, 0);
        level.robot.AddComponent<BoxCollider2D>();
        level.robotRigidBody2D = level.robot.AddComponent<Rigidbody2D>();
        // Zero gravity so the robot does not fall; it moves only by its velocity and the forces it
        // gets.
        level.robotRigidBody2D.gravityScale = 0;
        level.robotRocket = Obj("rocket", level.robot, -0.5f, 0);
        level.robotRocket.SetActive(false);
        level.buttons = Pad<BoxCollider2D>("btn", level.gameObject, 2);
        level.buildings = new[] { Obj("building", level.gameObject, 1, 0) };
        // The building and the bad robot get colliders like the robot, so contacts among the three
        // can be found.
        level.buildings[0].AddComponent<BoxCollider2D>();
        level.badRobot = Obj("bad_robot", level.gameObject, 6, 0);
        level.badRobot.AddComponent<BoxCollider2D>();
        game.levels = new[] { level };
    }
}
