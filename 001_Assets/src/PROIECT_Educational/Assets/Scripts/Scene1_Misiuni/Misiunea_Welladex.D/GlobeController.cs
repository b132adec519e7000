/*
 * Drives one globe in a capture game. Its number (0..999) grows by increaseAmount every
 * numberIncreaseTimer seconds and is drawn as up to three digits. On the player's globe, clicking
 * one of three parts offers a quarter, half or three quarters of the number to mainScript.
 * Clicking another globe's select collider then flies a green effect there over 2 seconds. On
 * arrival the amount is added to a player's globe or subtracted from any other, and driving the
 * number below zero captures that globe. mainScript.canClick is cleared during the flight.
 */
using UnityEngine;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.Sound;

public class GlobeController : MonoBehaviour 
{
	public GameObject redEffectObjectPrefab, greenEffectObjectPrefab;
	public ObjectSequence globe;
	public GlobeGame mainScript;
	/// <summary>
	/// Indexed first by the globe's current sprite child, then by digit: 0 units, 1 tens, 2
	/// hundreds.
	/// </summary>
	public MultiDimensionalSpriteArray[] numbers;
	public GameObject[] partsToClick;
	public GameObject selectCollider;
	public bool isPlayersGlobe;
	public int globeNumber;
	public float numberIncreaseTimer = 1f;
	public int increaseAmount = 1;

	[HideInInspector]
	public bool canSelectColliderClick;
	[HideInInspector]
	public bool canPartClick = true;

	private float timePassed = 0f;
	private int numberToSend;

	private void Start ()
	{
		RefreshNumbers ();
		foreach (GameObject part in partsToClick) 
		{
			part.GetOrAddComponent<MouseEventSystem>().MouseEvent += PartClicked;
		}
		selectCollider.GetOrAddComponent<MouseEventSystem>().MouseEvent += SelectColliderClicked;
	}

	public void RefreshNumbers()
	{
		// Leading zeros are hidden: 312 shows 3, 1, 2; 47 hides the hundreds and shows 4, 7; 5
		// shows only the units digit.
		if (globeNumber >= 100) 
		{
			if (!numbers[(int)globe.CurrentChildIndex][2].gameObject.activeSelf) 
			{
				numbers[(int)globe.CurrentChildIndex][2].gameObject.SetActive (true);
			}
			numbers[(int)globe.CurrentChildIndex][1].gameObject.SetActive (true);
			numbers [(int)globe.CurrentChildIndex] [2].setCurrentChildIndex (globeNumber / 100);
			int newNumber = globeNumber % 100;
			numbers [(int)globe.CurrentChildIndex] [1].setCurrentChildIndex (newNumber / 10);
			numbers [(int)globe.CurrentChildIndex] [0].setCurrentChildIndex (newNumber % 10);
		}
		else
		{
			if (numbers[(int)globe.CurrentChildIndex][2].gameObject.activeSelf) 
			{
				numbers[(int)globe.CurrentChildIndex][2].gameObject.SetActive (false);
			}

			if (globeNumber >= 10) 
			{
				if (!numbers[(int)globe.CurrentChildIndex][1].gameObject.activeSelf) 
				{
					numbers[(int)globe.CurrentChildIndex][1].gameObject.SetActive (true);
				}
				numbers [(int)globe.CurrentChildIndex] [1].setCurrentChildIndex (globeNumber / 10);
				numbers [(int)globe.CurrentChildIndex] [0].setCurrentChildIndex (globeNumber % 10);
			}
			else
			{
				if (numbers[(int)globe.CurrentChildIndex][1].gameObject.activeSelf) 
				{
					numbers[(int)globe.CurrentChildIndex][1].gameObject.SetActive (false);
				}

				numbers [(int)globe.CurrentChildIndex] [0].setCurrentChildIndex (globeNumber);
				
			}
		}
	}

	private void SelectColliderClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.ON_CLICK) 
		{
			if (mainScript.canClick && canSelectColliderClick) 
			{
				// The globe index is the text after the underscore in the parent's name, and
				// clicking the sending globe does nothing.
				if (int.Parse (target.transform.parent.name.Split ('_') [1]) == mainScript.senderIndex) 
				{
					return;
				}
				mainScript.RemovePoints ();
				GameObject greenEffect = Instantiate (greenEffectObjectPrefab, mainScript.globeControllers[mainScript.senderIndex].transform.position, Quaternion.identity);
				Vector3 toTarget = target.transform.position - greenEffect.transform.position;
				// The effect is first turned to face its target, offset by 180 degrees, before it
				// moves.
				greenEffect.transform.DORotate (new Vector3(0, 0, Mathf.Atan2 (toTarget.y, toTarget.x) * Mathf.Rad2Deg - 180), 0.01f).SetEase(Ease.Linear);
				greenEffect.transform.DOMove(target.transform.position, 2).SetEase(Ease.Linear).OnComplete(delegate {
					EffectMoveDone(greenEffect);
					});
				mainScript.canClick = false;
	        }
		}
	}

	private void EffectMoveDone(GameObject greenEffect)
	{
		Destroy (greenEffect);
		if (mainScript.isEnd) 
		{
			return;
		}
		// A negative amount means there is nothing to deliver, and input stays locked.
		int availableNumber = mainScript.DisableSelectColliders ();
		if (availableNumber < 0) 
		{
			return;
		}
		if (isPlayersGlobe) 
		{
			globeNumber += availableNumber;
			if (globeNumber > 999)
				globeNumber = 999;
			RefreshNumbers ();
			mainScript.canClick = true;
		} 
		else 
		{
			// For example, an enemy globe at 30 that receives 45 drops to -15 and becomes the
			// player's globe with 15; landing exactly on 0 does not capture it.
			globeNumber -= availableNumber;
			if (globeNumber < 0) 
			{
				globe.setCurrentChildIndex (0);
				mainScript.sManager.Play (mainScript.goodFXClip);
				Instantiate (mainScript.greenSmokeEffectPrefab, transform.position, Quaternion.identity).ParticleSystemDone += GreenSmokeEffectDone;
				isPlayersGlobe = true;
				globeNumber *= -1;
				if (globeNumber > 999)
					globeNumber = 999;
			}
			RefreshNumbers ();
			// Input is re-enabled only if this capture did not win the game.
			if (!mainScript.CheckForWin ()) {
				mainScript.canClick = true;
			}
		}
	}

	private void GreenSmokeEffectDone(ParticleSystemEvent target)
	{
		RefreshNumbers ();
	}

	private void PartClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.ON_CLICK) 
		{
			if (isPlayersGlobe && mainScript.canClick && canPartClick) 
			{
				
				int index = System.Array.IndexOf (partsToClick, target);
				target.GetComponent<SpriteRenderer> ().enabled = true;
				numberToSend = 0;
				// Parts light up cumulatively and send rounded-up shares: at 10 they send 3, 5 or
				// 8, and at 0 they send 0.
				if (index == 0) 
				{
					numberToSend = Mathf.CeilToInt(globeNumber / 4f);
				} 
				else if (index == 1) 
				{
					partsToClick [0].GetComponent<SpriteRenderer> ().enabled = true;
					numberToSend = Mathf.CeilToInt(globeNumber / 2f);
				} 
				else if (index == 2) 
				{
					partsToClick [0].GetComponent<SpriteRenderer> ().enabled = true;
					partsToClick [1].GetComponent<SpriteRenderer> ().enabled = true;
					numberToSend = Mathf.CeilToInt(globeNumber * 0.75f);
				}
				mainScript.sManager.Play (mainScript.clickFXClip);
				// This globe's index is the text after the underscore in its own name.
				mainScript.EnableSelectColliders (int.Parse (transform.name.Split ('_') [1]), numberToSend);
			}
		}
	}

	private void Update () 
	{
		if (mainScript.isEnd) 
		{
			return;
		}
		timePassed += Time.deltaTime;
		// Leftover time past the threshold is dropped when the timer resets, and every globe grows
		// this way until it reaches the 999 cap.
		if (timePassed >= numberIncreaseTimer) 
		{
			timePassed = 0f;
			globeNumber += increaseAmount;
			if (globeNumber > 999) {
				globeNumber = 999;
			}
			RefreshNumbers ();
		}
	}
}
