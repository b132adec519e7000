/*
 * Runs a chain of level prefabs. It instantiates the level at currentLevelIndex and subscribes to
 * its LevelDone and DoSound events. When a level is done, it advances and shows the next one, or
 * calls die(1) after the last. The replay button rebuilds the current level on mouse down. Sound
 * index 1 plays goodFX, and every other index plays clickFX.
 */
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual.Converter;
using SelbeRio.Interface;
using UnityEngine;

public class CameleonTongueLevelManager : MainGameScript
{

    //sounds
    public AudioClip clickFX;
    public AudioClip goodFX;

    public GameObject replayButton;

    public CameleonTongueGame[] levels;
    public int currentLevelIndex = 0;

    private SelbeRio.Sound.SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip;

    private CameleonTongueGame currentLevel;

    // Use this for initialization
    void Start()
    {
        //this is method clears all the previous values, this should be put at the beginning
        //of all the games

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        //add sound fx
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        showLevel();
    }

    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            showLevel();
        }
    }

    void showLevel()
    {
        if (currentLevel != null)
        {
            // The old level is destroyed before the new one is made, so one level instance exists
            // at a time.
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }

        // The index must be in range. With three levels, the index reaches 3 inside levelDone,
        // which calls die(1) instead of coming here.
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelDone += levelDone;
        currentLevel.DoSound += DoSound;


        currentLevel.gameObject.SetActive(true);
    }

    void levelDone(int index)
    {
        // Only result 0 advances; any other value rebuilds the same level.
        if (index == 0)
        {
            currentLevelIndex++;
        }

        if (currentLevelIndex < levels.Length)
        {
            showLevel();
        }
        else
        {
            Debug.Log("End game good!");
            die(1);
        }
    }

    void DoSound(int soundType)
    {
        if (soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else
        {
            sManager.Play(clickFXClip);
        }
    }


}
