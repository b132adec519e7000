// Scene of CameleonTongueLevelManager: the cameleon's tongue grabs wood or the CD and pulls the CD to its mouth.
using SelbeRio.Common;
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void CameleonTongueLevelManager()
    {
        // The EDUCam component is added to the main camera object, not to the game object.
        MainCamera().gameObject.AddComponent<EDUCam>();
        CameleonTongueLevelManager game = Obj<CameleonTongueLevelManager>("game");
        Clips(game);
        game.replayButton = Obj("replay", null, 8, 4);
        game.replayButton.AddComponent<BoxCollider2D>();
        ParticleSystemCleaner effect = Effect("goodEffect");
        // The shift of 2 moves level2's objects away from level1's: eatCD goes from (3, 2) to (3,
        // 0), wood from (0, 3) to (2, 3), and metal from (2, -1) to (2, -3).
        game.levels = new[] { TongueLevel("level1", effect, 0), TongueLevel("level2", effect, 2) };
    }

    /// <summary>A level prefab: the cameleon with its tongue, eatCD, wood, metal, circle and bg.</summary>
    static CameleonTongueGame TongueLevel(string name, ParticleSystemCleaner effect, float shift)
    {
        CameleonTongueGame level = Prefab(name).AddComponent<CameleonTongueGame>();
        level.goodEffectPrefab = effect;
        GameObject root = level.gameObject;
        CameleonController cameleon = Obj<CameleonController>("cameleon", root, -5, -2);
        cameleon.gameObject.AddComponent<BoxCollider2D>();
        cameleon.mainScript = level;
        cameleon.launchForce = 10;
        cameleon.lineRenderer = cameleon.gameObject.AddComponent<LineRenderer>();
        // The two line positions are the tongue's two ends.
        cameleon.lineRenderer.positionCount = 2;
        cameleon.tongueTop = Obj("tongueTop", cameleon.gameObject);
        cameleon.tongueTopRigidBody2D = cameleon.tongueTop.AddComponent<Rigidbody2D>();
        // The tongue top is kinematic with zero gravity, so it moves only when its position is
        // set. Its spring joint starts disabled.
        cameleon.tongueTopRigidBody2D.isKinematic = true;
        cameleon.tongueTopRigidBody2D.gravityScale = 0;
        cameleon.tongueTopCircleCollider2D = cameleon.tongueTop.AddComponent<CircleCollider2D>();
        cameleon.tongueTopCircleCollider2D.isTrigger = true;
        cameleon.tongueTopSpringJoint2D = cameleon.tongueTop.AddComponent<SpringJoint2D>();
        cameleon.tongueTopSpringJoint2D.enabled = false;
        // The tip hangs under the level root, not under the cameleon, and it refers to the tongue
        // top and the cameleon only through these two transforms.
        TongueTopController tip = Obj<TongueTopController>("tip", root);
        tip.endPos = cameleon.tongueTop.transform;
        tip.parentTransform = cameleon.transform;
        cameleon.eatCD = Obj("eatCD", root, 3, 2 - shift);
        GameObject wood = Obj("wood", root, shift, 3);
        // eatCD and wood each get a CircleCollider2D and a disabled SpringJoint2D, but only wood's
        // joint is listed in woodSpringJoints2D.
        foreach (GameObject o in new[] { cameleon.eatCD, wood })
        {
            o.AddComponent<CircleCollider2D>();
            o.AddComponent<SpringJoint2D>().enabled = false;
        }
        cameleon.woodSpringJoints2D = new[] { wood.GetComponent<SpringJoint2D>() };
        // Metal gets its Rigidbody2D straight from Obj<Rigidbody2D>, with gravity turned off so it
        // stays where it is placed.
        Rigidbody2D metal = Obj<Rigidbody2D>("metal", root, 2, -1 - shift);
        metal.gravityScale = 0;
        metal.gameObject.AddComponent<BoxCollider2D>();
        Obj<RotateController>("circle", root, -2, 2).gameObject.AddComponent<CircleCollider2D>();
        // The background collider is placed high, at (0, 6).
        Obj<BoxCollider2D>("bg", root, 0, 6);
        return level;
    }
}
