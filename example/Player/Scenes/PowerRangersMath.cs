// Scene of PowerRangersMath: four calculations a x b on the left, their b x a on the right, and four robots whose
// left and right halves show the products; a round pairs a calculation with its robot half on each side.
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void PowerRangersMath()
    {
        MainCamera();
        PowerRangersMath game = Obj<PowerRangersMath>("game");
        Clips(game);
        game.lifeHUD = Lives();
        game.goodEffectPrefab = Effect("goodEffect");
        game.clickedColor = new Color(1, 1, 0);
        const int count = 4;
        game.leftNumbersParents = new GameObject[count];
        game.rightNumbersParents = new GameObject[count];
        game.leftNumbers = new MultiDimensionalSpriteArray[count];
        game.rightNumbers = new MultiDimensionalSpriteArray[count];
        game.leftBgs = new GameObject[count];
        game.rightBgs = new GameObject[count];
        game.robotLeftNumbers = new MultiDimensionalSpriteArray[count];
        game.robotRightNumbers = new MultiDimensionalSpriteArray[count];
        game.robotLeftBgs = new ObjectSequence[count];
        game.robotRightBgs = new ObjectSequence[count];
        game.robotLeftParts = new ObjectSequence[count];
        game.robotRightParts = new ObjectSequence[count];
        for (int i = 0; i < count; i++)
        {
            game.leftNumbers[i] = Calculation("left" + i, -6, 3 - i * 2, out game.leftNumbersParents[i]);
            game.rightNumbers[i] = Calculation("right" + i, 6, 3 - i * 2, out game.rightNumbersParents[i]);
            GameObject robot = Obj("robot" + i, null, i * 3 - 4.5f, -4);
            game.robotLeftNumbers[i] = RobotHalf(robot, "L", count, out game.leftBgs[i], out game.robotLeftBgs[i], out game.robotLeftParts[i]);
            game.robotRightNumbers[i] = RobotHalf(robot, "R", count, out game.rightBgs[i], out game.robotRightBgs[i], out game.robotRightParts[i]);
        }
    }

    /// <summary>A clickable "a x b = tens units".</summary>
    static MultiDimensionalSpriteArray Calculation(string name, float x, float y, out GameObject parent)
    {
        parent = Obj(name, null, x, y);
        parent.AddComponent<BoxCollider2D>();
        return new MultiDimensionalSpriteArray { elements = new[] { Sequence("a", parent), Sequence("b", parent), Sequence("tens", parent), Sequence("units", parent) } };
    }

    /// <summary>A clickable robot half: its background colours (child 0), the product's digits and the part it gains.</summary>
    static MultiDimensionalSpriteArray RobotHalf(GameObject robot, string side, int colours, out GameObject half, out ObjectSequence bg, out ObjectSequence part)
    {
        half = Obj(robot.name + side, robot, side == "L" ? -0.5f : 0.5f, 0);
        half.AddComponent<BoxCollider2D>();
        bg = Sequence("bg", half, colours);
        part = Sequence("part", half, 2);
        return new MultiDimensionalSpriteArray { elements = new[] { Sequence("tens", half), Sequence("units", half) } };
    }
}
