// Scene of CubePoperLevelManager: pop the cubes that hold up the main cube so that it comes to rest on the finish.
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void CubePoperLevelManager()
    {
        MainCamera();
        CubePoperLevelManager game = Obj<CubePoperLevelManager>("game");
        Clips(game);
        game.replayButton = Obj("replay", null, 6, 4);
        game.replayButton.AddComponent<BoxCollider2D>();
        ParticleSystemCleaner good = Effect("goodEffect"), poof = Effect("poofEffect");
        game.levels = new[] { CubeLevel("level1", 1, good, poof), CubeLevel("level2", 2, good, poof) };
    }

    /// <summary>A level: the main cube on top of `cubes` cubes, the finish below them, the background under all.</summary>
    static CubePoper CubeLevel(string name, int cubes, ParticleSystemCleaner good, ParticleSystemCleaner poof)
    {
        CubePoper level = Prefab(name).AddComponent<CubePoper>();
        level.goodEffectPrefab = good;
        level.poofEffectPrefab = poof;
        level.mainCube = Sequence("mainCube", level.gameObject, 5, 0, 2);
        level.mainCube.gameObject.AddComponent<BoxCollider2D>();
        level.mainCubeRigidbody2D = level.mainCube.gameObject.AddComponent<Rigidbody2D>();
        level.cubesToClick = Pad<BoxCollider2D>("cube", level.gameObject, cubes);
        level.finishCubeCollider2D = Obj<BoxCollider2D>("finish", level.gameObject, 0, -1);
        level.bgCollider2D = Obj<BoxCollider2D>("bg", level.gameObject, 0, -4);
        return level;
    }
}
