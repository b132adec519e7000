// Scene of MeteoritUniter: meteors of three types drift about; unite two of a type; the last type falls into the bar.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void MeteoritUniter()
    {
        MainCamera();
        MeteoritUniter game = Obj<MeteoritUniter>("game");
        game.upperSpawnLimit = Obj("upper", null, -4, 3).transform;
        game.lowerSpawnLimit = Obj("lower", null, 4, -3).transform;
        game.bar = Obj("bar").transform;
        game.meteorSpawnIntervalMin = 1;
        game.meteorSpawnIntervalMax = 2;
        game.toCollect = 3;
        game.maxMeteorCount = 12;
        // clones are named "m0(Clone)" .. "m2(Clone)"; click the N-th of a type with "click m1(Clone)#N"
        game.meteorPrefabs = new Meteor[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject prefab = Prefab("m" + i);
            prefab.AddComponent<CircleCollider2D>();
            Meteor meteor = prefab.AddComponent<Meteor>();
            meteor.meteorType = i;
            meteor.selectionIndicator = Obj("selected", prefab);
            meteor.selectionIndicator.SetActive(false);
            game.meteorPrefabs[i] = meteor;
        }
    }
}
