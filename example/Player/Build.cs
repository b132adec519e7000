// The host's part: helpers that keep each scene short (objects, digit sequences, pads, lives, clips, prefabs).
using System.Reflection;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using UnityEngine;

public static class Build
{
    /// <summary>An object with a blank sprite, under parent (a root if none), at a local position.</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "blank" };
        return go;
    }

    public static T Obj<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new()
    {
        GameObject go = Obj(name, parent, x, y);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A sequence whose children are named 0 .. count-1.</summary>
    public static ObjectSequence Sequence(string name, GameObject parent = null, int count = 10, float x = 0, float y = 0)
    {
        ObjectSequence sequence = Obj<ObjectSequence>(name, parent, x, y);
        for (int i = 0; i < count; i++) Obj(i.ToString(), sequence.gameObject);
        return sequence;
    }

    /// <summary>Objects named prefix0 .. prefix(count-1), each clickable through a collider of type TCollider.</summary>
    public static GameObject[] Pad<TCollider>(string prefix, GameObject parent, int count) where TCollider : Collider2D, new()
    {
        GameObject[] keys = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            keys[i] = Obj(prefix + i, parent, i, 0);
            keys[i].AddComponent<TCollider>();
        }
        return keys;
    }

    /// <summary>A pad of ten keys: numPad shows the digits (key0..key9 showing 0..9), pad0..pad9 take the clicks.</summary>
    public static GameObject[] NumberPad<TCollider>(out GameObject numPad) where TCollider : Collider2D, new()
    {
        numPad = Obj("numPad");
        for (int i = 0; i < 10; i++) Sequence("key" + i, numPad, 10, i, -3);
        return Pad<TCollider>("pad", null, 10);
    }

    public static LifeHUD Lives(int count = 3)
    {
        LifeHUD lives = Obj<LifeHUD>("lives");
        for (int i = 0; i < count; i++) Obj("life" + i, lives.gameObject, i, 0);
        return lives;
    }

    /// <summary>Gives each AudioClip field of the script a silent clip named after the field.</summary>
    public static void Clips(Component script)
    {
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip { name = field.Name });
        }
    }

    /// <summary>A prefab outside the scene.</summary>
    public static GameObject Prefab(string name) => Engine.MarkPrefab(Obj(name));

    /// <summary>A particle effect prefab that reports its end after duration seconds.</summary>
    public static ParticleSystemCleaner Effect(string name, float duration = 0.5f)
    {
        GameObject go = Prefab(name);
        go.AddComponent<ParticleSystem>().duration = duration;
        return go.AddComponent<ParticleSystemCleaner>();
    }

    public static Camera MainCamera() => Obj<Camera>("Main Camera");
}
