/*
 * Runs a four-round coordinate game. Each round the line object slides to a random x, then a dot
 * slides to a random y, and a three-digit number appears. The player rebuilds that number by
 * picking one units digit, one tens digit and one hundreds digit. Start places the four points and
 * the closed outline, then calls putQ for round 0. CanClick unlocks input once the tweens finish.
 * CheckIfValidNumber judges the answer once all three columns are picked, and GoodEffectDone
 * either starts the next round or ends the game with die(1); running out of lives ends it with
 * die(0).
 */
using UnityEngine;
using SelbeRio.Events;
using System;
using SelbeRio.Sound;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Interface;

public class FindCityCoordonates : MainGameScript
{
	public LifeHUD lifeHUD;
	public AudioClip goodFX, badFX, clickFX;
	public ParticleSystemCleaner clickEffectPrefab, goodEffectPrefab;
	public LineRenderer lineRenderer;
	public GameObject circlePrefab;
	/// <summary>
	/// With these defaults, left x falls in [-8, -4], right x in [-1, 3], top y in [1.5, 4] and
	/// bottom y in [-4, -1.5], because Start keeps 1.5 units clear of lineMiddlePoint and of zero.
	/// </summary>
	public float xLineMin = -8f, xLineMax = 3f, yCircleMin = -4f, yCircleMax = 4f;
	public float lineMiddlePoint = -2.5f;
	public Transform line, lineDot;
	public GameObject lineNumbersParent;
	public float timeCalcSpeed = .1f;
	public ObjectSequence[] lineNumbers;//first nr is unitati, 2nd is zeci 3rd is sute
	/// <summary>
	/// These hold the player's chosen digits in the same order as lineNumbers (0 units, 1 tens, 2
	/// hundreds); child index 0 means nothing is chosen and can never match a target digit, since
	/// targets are 1..9.
	/// </summary>
	public ObjectSequence[] rightSideNumbers;
	public GameObject[] unitati, zeci, sute;
	public GameObject reloadBtn;
	public bool canClick = false;

	/// <summary>
	/// Each column may be picked once per attempt, and the answer is judged only after all three
	/// flags are false.
	/// </summary>
	private bool canClickUnitati = true, canClickZeci = true, canClickSute = true;
	private SoundManager sManager;
	private SoundClip goodFXClip, badFXClip, clickFXClip;
	/// <summary>
	/// asked starts at -1 so the first putQ makes it 0; rounds 0..3 index the four coordinates, and
	/// reaching toAsk (3) marks the last round.
	/// </summary>
	private int toAsk = 3, asked = -1;
	private List<int> alreadyUsedCoords = new List<int>();
	private float[] lineXCoords = new float[4], circleYCoords = new float[4];
	private int currentCoord;
	private List<GameObject> instantiatedCircles = new List<GameObject>();
	private TimeCalculator timeCalc;

	void Start () 
	{
		//Creeate the Sound Manager
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		//Add the sounds to the sound manager
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		clickFXClip = sManager.addSound(clickFX, "SFX");

		//Attach the click behavior for the digits
		foreach (GameObject unitate in unitati) 
		{
			unitate.GetOrAddComponent<MouseEventSystem>().MouseEvent += UnitateClicked;
		}
		foreach (GameObject zece in zeci) 
		{
			zece.GetOrAddComponent<MouseEventSystem>().MouseEvent += ZeceClicked;
		}
		foreach (GameObject suta in sute) 
		{
			suta.GetOrAddComponent<MouseEventSystem>().MouseEvent += SutaClicked;
		}

		// Points run top-left, bottom-left, bottom-right, top-right, so successive rounds move
		// between sides of lineMiddlePoint and of the x axis.
		lineXCoords [0] = UnityEngine.Random.Range (xLineMin, lineMiddlePoint - 1.5f);
		lineXCoords [1] = UnityEngine.Random.Range (xLineMin, lineMiddlePoint - 1.5f);
		lineXCoords [2] = UnityEngine.Random.Range (lineMiddlePoint + 1.5f, xLineMax);
		lineXCoords [3] = UnityEngine.Random.Range (lineMiddlePoint + 1.5f, xLineMax);

		circleYCoords [0] = UnityEngine.Random.Range (1.5f, yCircleMax);
		circleYCoords [1] = UnityEngine.Random.Range (yCircleMin, -1.5f);
		circleYCoords [2] = UnityEngine.Random.Range (yCircleMin, -1.5f);
		circleYCoords [3] = UnityEngine.Random.Range (1.5f, yCircleMax);

		for (int i = 0; i < 4; i++) 
		{
			lineRenderer.SetPosition (i, new Vector3 (lineXCoords [i], circleYCoords [i], 0));
		}
		// A fifth vertex repeats point 0 to close the outline.
		lineRenderer.SetPosition (4, new Vector3 (lineXCoords[0], circleYCoords[0], 0));

		//Hide the line numbers
		if (lineNumbersParent.activeSelf)
			lineNumbersParent.SetActive (false);

		reloadBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReloadButtonClicked;

		//Create the Time Calculator
		timeCalc = new TimeCalculator (1f, timeCalcSpeed);
		putQ ();
	}

	void ReloadButtonClicked (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.ON_CLICK) 
		{
			if (canClick) 
			{
				ResetRightSideNumbers ();
				canClickUnitati = true;
				canClickZeci = true;
				canClickSute = true;
			}
		}
	}

	void UnitateClicked (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.ON_CLICK) 
		{
			if (canClick) 
			{
				if (canClickUnitati) 
				{
					canClickUnitati = false;
					sManager.Play (clickFXClip);
					Instantiate (clickEffectPrefab, target.transform.position, Quaternion.identity);
					// IndexOf returns -1 for an object not in the array, which gives 0 (blank);
					// unitati[k] selects child k + 1, the same scale putQ writes digits on.
					int gotIndex = Array.IndexOf (unitati, target) + 1;
					rightSideNumbers [0].setCurrentChildIndex (gotIndex);

					if (!rightSideNumbers[0].gameObject.activeSelf) 
					{
						rightSideNumbers [0].gameObject.SetActive (true);
					}
					CheckIfValidNumber ();
				}
			}
		}
	}

	void ZeceClicked (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.ON_CLICK) 
		{
			if (canClick) 
			{

				if (canClickZeci) 
				{
					canClickZeci = false;
					sManager.Play (clickFXClip);
					Instantiate (clickEffectPrefab, target.transform.position, Quaternion.identity);
					int gotIndex = Array.IndexOf (zeci, target) + 1;
					rightSideNumbers [1].setCurrentChildIndex (gotIndex);

					// Picking tens also shows the units slot, so lower columns appear even while
					// they are still blank.
					if (!rightSideNumbers[0].gameObject.activeSelf) 
					{
						rightSideNumbers [0].gameObject.SetActive (true);
					}
					if (!rightSideNumbers[1].gameObject.activeSelf) 
					{
						rightSideNumbers [1].gameObject.SetActive (true);
					}
					CheckIfValidNumber ();
				}
			}
		}
	}

	void SutaClicked (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.ON_CLICK) 
		{
			if (canClick) 
			{

				if (canClickSute) 
				{
					canClickSute = false;
					sManager.Play (clickFXClip);
					Instantiate (clickEffectPrefab, target.transform.position, Quaternion.identity);
					int gotIndex = Array.IndexOf (sute, target);
					rightSideNumbers [2].setCurrentChildIndex (gotIndex + 1);

					if (!rightSideNumbers[0].gameObject.activeSelf) 
					{
						rightSideNumbers [0].gameObject.SetActive (true);
					}
					if (!rightSideNumbers[1].gameObject.activeSelf) 
					{
						rightSideNumbers [1].gameObject.SetActive (true);
					}
					if (!rightSideNumbers[2].gameObject.activeSelf) 
					{
						rightSideNumbers [2].gameObject.SetActive (true);
					}
					CheckIfValidNumber ();
				}
			}
		}
	}

	void CheckIfValidNumber ()
	{
		if (!canClickUnitati && !canClickZeci && !canClickSute) 
		{
			bool good = true;
			for (int i = 0; i < lineNumbers.Length; i++) 
			{
				// Columns are compared by child index, and a single mismatch fails the whole
				// answer.
				if (lineNumbers[i].CurrentChildIndex != rightSideNumbers[i].CurrentChildIndex) 
				{
					good = false;
					break;
				}
			}

			if (good) 
			{
				// Input stays locked until the next round's tweens end in CanClick.
				canClick = false;
				Debug.Log ("GOOD MATCH");
				sManager.Play (goodFXClip);
				// The success effect plays at the tens digit, except on the last round, where the
				// line is hidden, the full outline is shown and the effect is placed at (-2.8, 0,
				// 0).
				Vector3 pos = lineNumbers [1].transform.position;
				GameObject obj = Instantiate (circlePrefab, lineDot.position, Quaternion.identity);
				instantiatedCircles.Add (obj);
				if (asked >= toAsk) 
				{
					line.gameObject.SetActive (false);
					lineRenderer.enabled = true;
					pos = new Vector3 (-2.8f, 0, 0);
				}
				ParticleSystemCleaner clone = Instantiate (goodEffectPrefab, pos, Quaternion.identity);
				clone.ParticleSystemDone += GoodEffectDone;
			} 
			else 
			{
				Debug.Log("BAD MATCH");
				sManager.Play (badFXClip);
				// decreaseLifes returns the lives left, and zero ends the game as lost.
				if (lifeHUD.decreaseLifes () == 0) 
				{
					canClick = false;
					Debug.Log ("END GAME BAD");
					die (0);
				} 
				// After a miss the picked digits are cleared and all three columns reopen for
				// another try.
				ResetRightSideNumbers ();
				canClickUnitati = true;
				canClickZeci = true;
				canClickSute = true;
			}
		}
	}

	void ResetRightSideNumbers ()
	{
		for (int i = 0; i < rightSideNumbers.Length; i++) 
		{
			rightSideNumbers [i].gameObject.SetActive (false);
			rightSideNumbers [i].setCurrentChildIndex (0);
		}
	}

	/// <summary>
	/// Runs when the success particles finish. After the last round it ends the game as won;
	/// otherwise it clears the answer, hides the target number and starts the next round.
	/// </summary>
	void GoodEffectDone (ParticleSystemEvent target)
	{
		if (asked >= toAsk) 
		{
			Debug.Log ("END GAME GOOD");
			die (1);
		} 
		else 
		{
			ResetRightSideNumbers ();
			lineNumbersParent.SetActive (false);
			putQ ();
		}
	}

	void putQ () {
		asked++;
		// Rounds 0 and 2 draw from 100..499 and rounds 1 and 3 from 500..999, since the int Range
		// excludes its max. Numbers with a zero tens or units digit are redrawn, so every digit is
		// 1..9: for example, 305 and 340 are rejected and 347 passes.
		if(asked ==0||asked ==2)
		{
			do
			{
			    currentCoord = UnityEngine.Random.Range(100, 500);
			}
			while(currentCoord%100<10||currentCoord%10==0);
		}
		else
		{
			do
			{
			    currentCoord = UnityEngine.Random.Range(500, 1000);
			}while(currentCoord%100<10||currentCoord%10==0);
		}
		alreadyUsedCoords.Add (currentCoord);

		// The number is split into digits, so 347 gives hundreds 3, tens 4 and units 7, each shown
		// as that child index.
		lineNumbers [2].setCurrentChildIndex (currentCoord / 100);
		int tensAndUnits = currentCoord % 100;
		lineNumbers [1].setCurrentChildIndex (tensAndUnits / 10);
		lineNumbers [0].setCurrentChildIndex (tensAndUnits % 10);

		// The line's move time is doubled, and SetDelay makes the dot's vertical move wait for it,
		// so the two slides happen one after the other.
		float time = timeCalc.calcTime (line.position, new Vector3 (lineXCoords [asked], 0, 0));
		time *= 2;
		line.DOMoveX (lineXCoords[asked], time).SetEase (Ease.Linear);

		float time2 = timeCalc.calcTime (lineDot.position, new Vector3 (0, circleYCoords [asked], 0));
		lineDot.DOMoveY (circleYCoords[asked], time2).SetEase (Ease.Linear).SetDelay(time).OnComplete(CanClick);
	}

	/// <summary>
	/// Called at the end of the tweens, this shows the target number and unlocks all digit columns
	/// and general input.
	/// </summary>
	void CanClick () {
		lineNumbersParent.SetActive (true);
		canClickUnitati = true;
		canClickZeci = true;
		canClickSute = true;
		canClick = true;
	}
}
