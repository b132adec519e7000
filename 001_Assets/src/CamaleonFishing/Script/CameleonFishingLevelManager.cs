using UnityEngine;
using SelbeRio.Sound;
using SelbeRio.GameUtil;
using UnityEngine.Events;
using SelbeRio.Interface;


public class CameleonFishingLevelManager : MainGameScript
{		
    /// <summary>
    /// MainGameScript: This class must extend this one because there is Score Manager specific code inside.
    /// </summary>
    public LifeHUD lifeHUD; // Used for lifes

    public AudioClip pickUpFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    
    public CameleonTongue[] levels;
    public int currentLevelIndex;
    //level delay
    public float levelDelay = 1.0f;
    [ReadOnly]
    public bool canClick = true;
    [ReadOnly]
    public CameleonTongue currentLevel;
    //sound manager
    SoundManager sManager;
    SoundClip pickUpFXClip;
    SoundClip goodFXClip;
    SoundClip badFXClip;
	void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        pickUpFXClip = sManager.addSound(pickUpFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        addNextLevel();
	}
    void addNextLevel()
    {
        if (currentLevelIndex >= levels.Length)
        {
            //End Game good //
            Debug.Log("End game good!");
            die(1);
#if UNITY_WEBGL
			SelbeRio.Scenes.SceneManager.getInstance().LoadScene("ScoreManager");
#endif
            return;
        }
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
        }
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        currentLevel.CameleonTongueLevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        canClick = true;
    }
    void levelDone(int doneIndex)
    {
        canClick = false;
        if (doneIndex == 1)
        {
            currentLevelIndex++;
        }
        Invoke("addNextLevel", levelDelay);
    }
    public void DoSound(int soundType)
    {      
        //soundtype good = 1
        if (soundType == 1)
        {
            sManager.Play(goodFXClip);
        } 
        //soundtype bad = 0
        else if (soundType == 0)
        {
            sManager.Play(badFXClip);
            //decrease lifeHUD"during wrong fish"
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                if (currentLevel != null)
                {
                    Destroy(currentLevel.gameObject);
                    currentLevel = null;
                }
                die(0);
#if UNITY_WEBGL
			SelbeRio.Scenes.SceneManager.getInstance().LoadScene("ScoreManager");
#endif
                return;
            }
        }
        //pick up sound
        else
        {
            sManager.Play(pickUpFXClip);            
        }
    }
}
