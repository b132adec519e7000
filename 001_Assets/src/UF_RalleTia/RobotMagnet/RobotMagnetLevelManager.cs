/*
 * Loads one randomly chosen RobotMagnet level prefab, plays the sounds it requests through the
 * sound manager, and calls die(1) when the level reports it is done.
 */
using SelbeRio.Interface;
using UnityEngine;

public class RobotMagnetLevelManager : MainGameScript
{
    // Gestor de sonidos

    public AudioClip clickFX;
    public AudioClip goodFX;

    SelbeRio.Sound.SoundManager sManager;
    SelbeRio.Sound.SoundClip clickFXClip;
    SelbeRio.Sound.SoundClip goodFXClip;

    public RobotMagnet[] levels;
    RobotMagnet currentLevel;

    // Use this for initialization
    void Start()
    {
        // The sound manager is reset before both clips are registered under SFX.
        SelbeRio.Sound.SoundManager.reset();
        sManager = SelbeRio.Sound.SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        showLevel();
    }

    void showLevel()
    {
        // Any level already shown is destroyed first, so only one instance exists at a time.
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }

        currentLevel = Instantiate< RobotMagnet >(levels[Random.Range(0, levels.Length)]);

        currentLevel.LevelDone += levelDone;

        // Sound

        currentLevel.DoSound += DoSound;

        currentLevel.gameObject.SetActive(true); 
    }

    void levelDone()
    {
        Debug.Log("End game good!");
        die(1);
    }

    void DoSound(int soundType)
    {
        // Code 1 plays the good clip; any other code, such as 2, plays the click.
        if (soundType == 1)
            sManager.Play(goodFXClip);
        else
            sManager.Play(clickFXClip);
    }

}
