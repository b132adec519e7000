using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using UnityEngine;

/// <summary>
/// Shows one CameleonGrid prefab at a time from levels, starting at currentLevelIndex. It turns the
/// level's DoSound and LevelDone codes into sounds, lost lives and the end of the minigame.
/// </summary>
public class CameleonGridLevelManager : MainGameScript
{
	public LifeHUD		lifeHUD;

	public AudioClip	pickupFX;
	public AudioClip	goodFX;
	public AudioClip	badFX;

	public GameObject	replayButton;

	public CameleonGrid[]	levels;

	public int	currentLevelIndex;

	private SoundManager	sManager;
	private SoundClip		pickupFXClip;
	private SoundClip		goodFXClip;
	private SoundClip		badFXClip;

	CameleonGrid			currentLevel;

	void Start() 
	{
		// Initialize sound manager
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		// Add sound clip
		pickupFXClip = sManager.addSound(pickupFX, "SFX");
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		// register clicks
		this.replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;
		
		// show level
		showLevel();
	}

	void ReplayLevel(GameObject target, MouseEventType type) 
	{
		// check if down
		if(type == MouseEventType.DOWN)
		{
			// replay the level
			showLevel();
		}
	}

	/// <summary>
	/// The old instance is destroyed before the next is created. The replay button also comes here,
	/// restarting the current level from its prefab.
	/// </summary>
	void showLevel()
	{
		// remove level if any
		if(this.currentLevel != null)
		{
			// destroy the level
			Destroy(this.currentLevel.gameObject);

			// nullify 
			this.currentLevel = null;
		}

		// instantiate the current level
		this.currentLevel = Instantiate(levels[currentLevelIndex]);

		// assign events
		this.currentLevel.LevelDone += levelDone;
		this.currentLevel.DoSound += DoSound;

		// configure game object state
		this.currentLevel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Index 0 means solved and advances; any other value replays the same level. Past the last
	/// level the minigame ends with die(1).
	/// </summary>
	void levelDone(int index)
	{
		// add to current
		if(index == 0) currentLevelIndex++;

		// check for level overflow 
		if (currentLevelIndex < levels.Length)
		{
			// continue with levels
			showLevel();
		}
		else
		{
			Debug.Log("End game good!");
			// finish minigame
			die(1);
		}
	}

	/// <summary>
	/// 1 plays the good sound. 0 plays the bad one and costs a life, calling die(0) when none
	/// remain. Any other code, such as 2 for a bucket, plays the pickup sound.
	/// </summary>
	void DoSound(int soundType)
	{
		// check for sound 
		if(soundType == 1)
		{
			sManager.Play(goodFXClip);
		}
		else if(soundType == 0)
		{
			sManager.Play(badFXClip);

			// remove life and check for cleared number
			if(lifeHUD.decreaseLifes() == 0)
			{
				Debug.Log("END GAME BAD");
				// finish minigame
				die(0);
			}
		}
		else 
		{
			sManager.Play(pickupFXClip);
		}
	}
}
