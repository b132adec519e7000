/*
 * A level object that reports to its manager through events. EndLevel spawns the effect prefab and
 * raises LevelDone(0) once the effect's particle-done event fires. MakeSound relays an index
 * through DoSound. Each event is raised only when something is subscribed.
 */
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.Events;

public class CameleonTongueGame : MonoBehaviour {
    public event UnityAction<int> LevelDone;
    public event UnityAction<int> DoSound;

    public ParticleSystemCleaner goodEffectPrefab;

    public void EndLevel(Vector3 goodEffectPosition)
    {
        Instantiate(goodEffectPrefab, goodEffectPosition, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
    }


    void GoodEffectDone(ParticleSystemEvent target)
    {
        if (LevelDone != null)
        {
            LevelDone(0);
        }
    }

    public void MakeSound(int index)
    {
        if (DoSound != null)
        {
            DoSound(index);
        }
    }
}
