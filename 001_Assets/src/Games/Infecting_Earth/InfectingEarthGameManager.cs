using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;

/// <summary>
/// Globes carry numbers and belong either to the player or to the AI. Every AIMoveTimer seconds the
/// AI sends part of a random AI globe's number to another globe. The player wins when every globe
/// is theirs and loses when none is.
/// </summary>
public class GlobeGame : MainGameScript
{
	public AudioClip		goodFX;
	public AudioClip		clickFX;
	public ParticleSystemCleaner goodEffectPrefab;
	public ParticleSystemCleaner greenSmokeEffectPrefab;
	public ParticleSystemCleaner redSmokeEffectPrefab;
	public GameObject			 redEffectObjectPrefab;
	public GameObject			 greenEffectObjectPrefab;

	public GlobeController[] globeControllers;
	public bool    canClick;
	public bool    isEnd;

	private int    AIGlobeToAttackIndex;
	private int    amountToSendValue;

	[HideInInspector]
	public SoundManager			sManager;
	[HideInInspector]
	public SoundClip			goodFXClip;
	[HideInInspector]
	public SoundClip			clickFXClip;

	public float AIMoveTimer = 5;

	[HideInInspector]
	public int				numberToSend = -1;
	[HideInInspector]
	public int				senderIndex = -1;

	void Start() 
	{
		// Initialize sound manager
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		// Add sound clip
		goodFXClip = sManager.addSound(goodFX, "SFX");
		clickFXClip = sManager.addSound(clickFX, "SFX");

		// The first call comes after AIMoveTimer seconds, then repeats at that interval, with
		// AIMove found by name. CancelInvoke in CheckForWin and CheckForLosing stops it.
		InvokeRepeating("AIMove", this.AIMoveTimer, this.AIMoveTimer);
	}
	
	/// <summary>
	/// senderIndex and numberToSend must first be set by EnableSelectColliders. 999 is the cap
	/// applied wherever a globe number is written.
	/// </summary>
	public void RemovePoints() 
	{
		globeControllers[senderIndex].globeNumber -= numberToSend;
		if(globeControllers[senderIndex].globeNumber > 999)
		{
			globeControllers[senderIndex].globeNumber = 999;
		}
		globeControllers[senderIndex].RefreshNumbers();
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the transfer type is 0 to 2. A globe at
	/// 10 with type 2 sends floor(7.5) = 7 and keeps 3; a globe at 3 with type 0 sends 0, so
	/// nothing happens this round. The amount leaves the source at once and reaches the target 2
	/// seconds later. The target is any globe but the source, player's or AI's, and the do-while
	/// choosing it needs at least two globes to end.
	/// </summary>
	void AIMove()
	{
		// store ai globes
		System.Collections.Generic.List<int> aiGlobeIndexes = new System.Collections.Generic.List<int>();

		// iterate for select
		for (int i = 0; i < globeControllers.Length; i++) 
		{
			// check if inactive
			if(globeControllers[i].isPlayersGlobe == false)
			{
				// add to the list 
				aiGlobeIndexes.Add(i);
			}
		}
		
		// check for AI globe number
		if(aiGlobeIndexes.Count > 0)
		{
			// store ai to attack index
			this.AIGlobeToAttackIndex = aiGlobeIndexes[UnityEngine.Random.Range(0, aiGlobeIndexes.Count)];

			// select a random transfer method
			int tranferType = UnityEngine.Random.Range(0, 3);

			// create the value to send
			this.amountToSendValue = 0;

			// select value
			switch (tranferType) 
			{
				// 25% of the non-player value
				case 0: this.amountToSendValue = Mathf.FloorToInt(this.globeControllers[this.AIGlobeToAttackIndex].globeNumber * 0.25f); break;
				// 50% of the non-player value
				case 1: this.amountToSendValue = Mathf.FloorToInt(this.globeControllers[this.AIGlobeToAttackIndex].globeNumber * 0.50f); break;
				// 75% of the non-player value
				case 2: this.amountToSendValue = Mathf.FloorToInt(this.globeControllers[this.AIGlobeToAttackIndex].globeNumber * 0.75f); break;
				// Never reached, since the type is always 0 to 2.
				default: break;
			}

			// create the global effect if there is really something to transfer
			if(this.amountToSendValue > 0)
			{
				// remove from aimed globe the transferred value
				this.globeControllers[this.AIGlobeToAttackIndex].globeNumber -= this.amountToSendValue;
				this.globeControllers[this.AIGlobeToAttackIndex].RefreshNumbers();

				// store the second globe index
				int otherGlobeIndex = 1;

				// calculate the second globe index
				do
				{
					// set to a random one
					otherGlobeIndex = Random.Range(0, this.globeControllers.Length);
				}
				// check the second index is different from the aim one
				while (otherGlobeIndex == this.AIGlobeToAttackIndex);

				// store the instantiated effect
				GameObject redEffect = Instantiate(this.redEffectObjectPrefab, this.globeControllers[this.AIGlobeToAttackIndex].transform.position, Quaternion.identity);

				// animate red effect
				Vector3 toOtherGlobe = this.globeControllers[otherGlobeIndex].transform.position - redEffect.transform.position;
				// Turns the effect so its negative x axis faces the target: a target straight to
				// the right gives atan2 0 and an angle of -180. The 0.01 second tween makes the
				// turn practically instant.
				redEffect.transform.DORotate(new Vector3(0, 0, Mathf.Atan2(toOtherGlobe.y, toOtherGlobe.x) * Mathf.Rad2Deg - 180f), 0.01f).SetEase(Ease.Linear);
				redEffect.transform.DOMove(this.globeControllers[otherGlobeIndex].transform.position, 2, false).SetEase(Ease.Linear).OnComplete(() => 
				{
					// trigger on move done
					this.EffectMoveDone(redEffect, otherGlobeIndex);
				});
			}
		}
    }

	/// <summary>
	/// The effect is destroyed before the end-game check, so effects still in flight after the game
	/// ends are removed too. A player globe that is hit loses the amount and flips to the AI only
	/// below zero, keeping the remainder. A globe at 5 hit by 8 becomes an AI globe at 3, while
	/// exactly 0 stays the player's. An AI target gains the amount, capped at 999.
	/// </summary>
	private void EffectMoveDone(GameObject redEffect, int otherGlobeIndex)
	{
		// destroy the red effect
		Destroy(redEffect);

		// do nothing on end game
		if(this.isEnd == true) return;

		// process for good/bad effect
		if(this.globeControllers[otherGlobeIndex].isPlayersGlobe == true)
		{
			// remove number
			this.globeControllers[otherGlobeIndex].globeNumber -= this.amountToSendValue;

			// process negatibility
			if(this.globeControllers[otherGlobeIndex].globeNumber < 0)
			{
				// set globe to bad side
				this.globeControllers[otherGlobeIndex].globe.setCurrentChildIndex(1);

				// emit a smoke effect
				Instantiate(this.redSmokeEffectPrefab, this.globeControllers[otherGlobeIndex].transform.position, Quaternion.identity);

				// take player to the AI team
				this.globeControllers[otherGlobeIndex].isPlayersGlobe = false;

				// switch to positive number as one is going to remain
				this.globeControllers[otherGlobeIndex].globeNumber *= -1;
				if(this.globeControllers[otherGlobeIndex].globeNumber > 999)
				{
					this.globeControllers[otherGlobeIndex].globeNumber = 999;
				}

				// refresh value
				this.globeControllers[otherGlobeIndex].RefreshNumbers();

				// check if game is over and stop
				if(this.CheckForLosing() == true)
				{
					// The numbers were already refreshed above, so returning here skips only the
					// repeated refresh.
					return;
				}
			}
		}
		else
		{
			// add number
			this.globeControllers[otherGlobeIndex].globeNumber += this.amountToSendValue;
			if(this.globeControllers[otherGlobeIndex].globeNumber > 999)
			{
				this.globeControllers[otherGlobeIndex].globeNumber = 999;
			}
		}

		// refresh value
		this.globeControllers[otherGlobeIndex].RefreshNumbers();
	}
	
	/// <summary>
	/// Enters target selection: every globe's select collider is shown, and other globes' clickable
	/// parts are hidden while the sender's stay. The amount waits in numberToSend.
	/// </summary>
	public void EnableSelectColliders(int senderInd, int numberReceived)
	{
		this.senderIndex = senderInd;
		// process colliders
		for (int i = 0; i < this.globeControllers.Length; i++) 
		{
			// check if inactive
			if(this.globeControllers[i].selectCollider.gameObject.activeSelf == false)
			{
				// reactivate
				this.globeControllers[i].selectCollider.gameObject.SetActive(true);
			}

			// check for globe change
			if(i != this.senderIndex)
			{
				// process child elements
				foreach (GameObject item in this.globeControllers[i].partsToClick) 
				{
					// check if active
					if(item.activeSelf == true)
					{
						// disactivate
						item.SetActive(false);
					}
				}
			}

			// configure interaction
			this.globeControllers[i].canSelectColliderClick = true;
			this.globeControllers[i].canPartClick = false;
		}

		// store number
		this.numberToSend = numberReceived;
	}

	/// <summary>
	/// Leaves target selection and hands out the pending amount exactly once. -1 means nothing is
	/// pending, and a call then changes no collider. Parts come back active but with their sprites
	/// hidden.
	/// </summary>
	public int DisableSelectColliders()
	{
		// check for no number
		if(this.numberToSend < 0) return -1;
		
		// process colliders
		for (int i = 0; i < this.globeControllers.Length; i++) 
		{
			// check if active
			if(this.globeControllers[i].selectCollider.activeSelf == true)
			{
				// disable
				this.globeControllers[i].selectCollider.SetActive(false);
			}

			// process child elements
			foreach (GameObject item in this.globeControllers[i].partsToClick) 
			{
				// check if active
				if(item.activeSelf == false)
				{
					// disable
					item.SetActive(true);
				}

				// check for active renderer
				if(item.GetComponent<SpriteRenderer>().enabled == true)
				{
					// disable
					item.GetComponent<SpriteRenderer>().enabled = false;
				}
			}

			// configure interactionG
			this.globeControllers[i].canSelectColliderClick = false; 
			this.globeControllers[i].canPartClick = true;
		}

		// create value
		int aux = this.numberToSend;

		// reset value
		this.numberToSend = -1;

		// return value
		return aux;
	}

	/// <summary>
	/// Besides returning the result, a win ends the game: the AI and input stop, and die(1) follows
	/// once the good effect finishes. An empty globe list counts as a win.
	/// </summary>
	public bool CheckForWin() 
	{
        // store win value
        bool winMatch = true;

		// check every globe
		for (int i = 0; i < this.globeControllers.Length; i++) 
		{
			// check state
			if(this.globeControllers[i].isPlayersGlobe == false)
			{
				// set lose value
				winMatch = false;

				// stop cycle
				break;
			}
		}

        if(winMatch == true)
        {
            this.isEnd = true;
            this.canClick = false;
            
            CancelInvoke();
            Instantiate(this.goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
        }

        return winMatch;
	}

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        // finish minigame
        die(1);
    }

	/// <summary>
	/// A loss ends the game the same way, with EndGameBad invoked by name 2 seconds later. An empty
	/// globe list counts as a loss.
	/// </summary>
	public bool CheckForLosing()
	{
		// store lose value
		bool loseMatch = true;

		// check every globe
		for (int i = 0; i < this.globeControllers.Length; i++) 
		{
			// check state
			if(this.globeControllers[i].isPlayersGlobe == true)
			{
				// set lose value
				loseMatch = false;

				// stop cycle
				break;
			}
		}
		
		// check for loss
		if(loseMatch == true) 
		{
			this.isEnd = true;
			this.canClick = false;

			// stop AI movement
			CancelInvoke();

			// schedule end of the game
			Invoke("EndGameBad", 2);
		}

		// return lost value
		return loseMatch;
	}

	public void EndGameBad()
	{
		// display end
		Debug.Log("END GAME BAD");


		// finish minigame
		die(0);
	}
}
