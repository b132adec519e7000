/*
 * Plays a sequence of CubePoper levels. It instantiates the prefab at currentLevelIndex, listens
 * to that level's LevelDone and DoSound events, and turns each sound code into a play of one of
 * three clips registered with SoundManager. A win advances the index, a loss rebuilds the same
 * level, and winning the last level calls die(1). The replay button rebuilds the current level,
 * but only while it still accepts clicks, that is, before it has reported an outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

using SelbeRio.Observable;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Sound;

public class CubePoperLevelManager : MainGameScript
{
    public CubePoper[] levels;
    public int currentLevelIndex;
    public AudioClip popFX, goodFX, badFX;
    public GameObject replayButton;
    
    private CubePoper currentLevel; // stored level instance of CubePoper

    private SoundManager sManager;
    private SoundClip popFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start()
    {
        // sfx
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        popFXClip = sManager.addSound(popFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(this.ReplayLevel);

        showLevel();
    }

    private void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && currentLevel != null && currentLevel.canClick)
        {
            showLevel();
        }
    }

    private void showLevel()
    {
        // The old instance is destroyed first, so a rebuilt or next level never shares the scene
        // with the previous one.
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }

        currentLevel = Instantiate(levels[currentLevelIndex]);

        currentLevel.LevelDone += new UnityAction<int>(this.levelDone);
        currentLevel.DoSound += new UnityAction<int>(this.DoSound);

        // Activating after subscribing lets the prefab be stored inactive; its Start then runs
        // only once it is active.
        currentLevel.gameObject.SetActive(true);
    }

    private void levelDone(int index)
    {
        if (index == 0) // success, play next level
        {
            currentLevelIndex++;
        }
        
        // Example: with three levels, a win on index 2 makes it 3, which fails this bound and ends
        // the game; a loss (1) keeps the index and replays the same level.
        if (currentLevelIndex < levels.Length)
        {
            showLevel();
        } else {
            Debug.Log("End game good!");
            die(1);
        }
    }

    private void DoSound(int soundType) {
        if (soundType == 1)
        {
            sManager.Play(goodFXClip);
        } else if (soundType == 0) {
            sManager.Play(badFXClip);
        } else {
            // Any code other than 0 and 1 plays the pop clip.
            sManager.Play(popFXClip);
        }
        
    }
}
