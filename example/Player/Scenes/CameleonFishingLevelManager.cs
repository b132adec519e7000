// Scene of CameleonFishingLevelManager: draw a line from the stick to the fish, through good water objects only.
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Both levels share a single good effect and a single smiley effect, made once here.
    /// </summary>
    public static void CameleonFishingLevelManager()
    {
        MainCamera();
        CameleonFishingLevelManager game = Obj<CameleonFishingLevelManager>("game");
        Clips(game);
        game.lifeHUD = Lives();
        ParticleSystemCleaner good = Effect("goodEffect"), smiley = Effect("smileyEffect");
        // The last argument sets how many good water objects a level has: one for level1 and two
        // for level2.
        game.levels = new[] { FishingLevel("level1", good, smiley, 1), FishingLevel("level2", good, smiley, 2) };
    }

    /// <summary>A level prefab: stick, fish, goods good0.. and the bad ones rock and spinner.</summary>
    static CameleonTongue FishingLevel(string name, ParticleSystemCleaner good, ParticleSystemCleaner smiley, int goods)
    {
        CameleonTongue level = Prefab(name).AddComponent<CameleonTongue>();
        level.goodEffectPrefab = good;
        level.smileyEffectPrefab = smiley;
        level.lineColor = Color.white;
        level.stick = Obj("stick", level.gameObject, -4, 2);
        level.stick.AddComponent<BoxCollider2D>().isTrigger = true;
        level.stickController = level.stick.AddComponent<StickController>();
        // The fish is a sequence with one child, at (4, -3), with a trigger collider added below.
        level.fish = Sequence("fish", level.gameObject, 1, 4, -3);
        level.fish.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        // The array holds the good objects first, then the rock, then the spinner. For goods = 2
        // it has four slots: good0 at (0, -1), good1 at (1, -1), the rock at index 2 and the
        // spinner at index 3.
        GameObject[] water = new GameObject[goods + 2];
        for (int i = 0; i < goods; i++) water[i] = Obj("good" + i, level.gameObject, i, -1);
        water[goods] = Obj("rock", level.gameObject, 2, 0);
        water[goods + 1] = Obj<SpinnerRotate>("spinner", level.gameObject, -1, -2).gameObject;
        // Every water object, good or bad, gets a trigger CircleCollider2D, so the array order is
        // the only thing that marks the last two as bad.
        foreach (GameObject o in water) o.AddComponent<CircleCollider2D>().isTrigger = true;
        level.waterObjects = water;
        return level;
    }
}
