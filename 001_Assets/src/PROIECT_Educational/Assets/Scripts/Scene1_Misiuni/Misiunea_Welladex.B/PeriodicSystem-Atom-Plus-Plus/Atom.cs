/*
 * Holds a random number from 100 to 999, picked in Start or on any GetNumber call, and setSprites
 * shows its hundreds, tens and units digits on three sequences.
 */
using UnityEngine;
using SelbeRio.Events;
using SelbeRio.Visual;

public class Atom : MonoBehaviour
{
	public ObjectSequence[] atomNumbers;

	public int nr;

	public void Start(){
		GetNumber ();
	}

	public int GetNumber(){
		nr=Random.Range (100, 1000);
		return nr;
	}

	public void setSprites(){
		atomNumbers [0].setCurrentChildIndex (nr / 100);
		int n = nr % 100;
		atomNumbers [1].setCurrentChildIndex (n / 10);
		atomNumbers [2].setCurrentChildIndex (n % 10);
	}
}
