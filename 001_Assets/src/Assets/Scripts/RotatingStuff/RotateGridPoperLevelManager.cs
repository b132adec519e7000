/*
 * Plays the levels one after another. showLevel replaces any running level with a fresh copy of
 * levels[currentLevelIndex] and listens to its LevelDone and DoSound events; the replay button
 * restarts the current level the same way. LevelDone(0) advances the index, and once past the last
 * level die(1) is called. DoSound plays the pop clip for 1 and the click clip for any other value.
 */
using UnityEngine;
using DG.Tweening;
using SelbeRio.Events;

using UnityEngine.Events;


using SelbeRio.Sound;
using SelbeRio.GameUtil;
using SelbeRio.Interface;

public class RotateGridPoperLevelManager : MainGameScript
{
	public AudioClip popFX;
	public AudioClip clickFX;
	public GameObject replayButton;

	public RotateGridPoper[] levels;
    public int currentLevelIndex;

    public Transform cameleonTransform;

    private SoundManager sManager;

    private SoundClip popFXClip;
    private SoundClip clickFXClip;

    private RotateGridPoper currentLevel;

	void Start () {


        SoundManager.reset();
        sManager = SoundManager.getInstance();

        popFXClip = sManager.addSound(popFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        replayButton.GetOrAddComponent<SelbeRio.Events.MouseEventSystem>().MouseEvent += this.ReplayLevel;


        // Endless back-and-forth swing to 15 degrees, 3 s each way.
        cameleonTransform.DORotate(new Vector3(0, 0, 15), 3).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        showLevel();
	}

    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_PRESSED)
        {
            showLevel();
        }
    }

    void showLevel()
    {
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }
        // Instantiate copies the template, so the entries in levels stay untouched; SetActive
        // below turns the copy on even if the template is inactive.
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelDone += this.levelDone;

        currentLevel.DoSound += this.DoSound;
        currentLevel.gameObject.SetActive(true);
    }
    
    

    void levelDone(int index)
    {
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
            sManager.Play(popFXClip);
        }
        else
        {
            sManager.Play(clickFXClip);
        }
    }
}
