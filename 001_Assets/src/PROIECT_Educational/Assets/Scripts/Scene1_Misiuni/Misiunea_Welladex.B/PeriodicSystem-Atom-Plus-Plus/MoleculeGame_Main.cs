/*
 * Runs a parity click game. Every 3.35 seconds a semi-randomly chosen spawner launches a molecule
 * whose atoms all share one parity. Clicking an odd atom scores, plays an effect and destroys that
 * molecule, while clicking an even one costs a life. Ten scores win with die(1), and losing every
 * life ends the game with die(0).
 */
using System.Collections;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using UnityEngine;

public class MoleculeGameMain : MainGameScript {
	public LifeHUD lifeHUD;
	public AudioClip goodFX, badFX;
	public Spawner[] spawners;
	private Randomizer spawnRandom;
	public GameObject stretchFX;
	private float delay=3.25f;
	private int toAsk = 10;
	private int Asked;
	private Molecule_Script molecula;
	private SoundManager sManager;
	private SoundClip goodFXClip, badFXClip;

	void Start ()
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();

		goodFXClip = sManager.addSound (goodFX, "SFX");
		badFXClip  = sManager.addSound (badFX, "SFX");

		foreach (Spawner spawner in spawners) 
		{
			spawner.Init ();
		}
		spawnRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom> (spawners);
		StartCoroutine (SpawnMolecule ());
	}

	IEnumerator SpawnMolecule(){

		molecula = spawners [spawnRandom.getRandom ()].SpawnWaves();

		for (int i = 0; i < molecula.atom.Length; i++) {
			molecula.atom [i].gameObject.AddComponent<MouseEventSystem>().MouseEvent+=GetValue;
		}

		// The short wait lets each new Atom's Start pick its number before parity is read.
		yield return new WaitForSeconds (0.1f);
		bool firstIsEven= molecula.atom [0].nr%2 ==0? true : false;
		molecula.atom [0].setSprites ();
		// Atoms after the first are rerolled until they match atom 0's parity, so clicking any
		// atom in one molecule gives the same outcome.
		for (int i = 1; i < molecula.atom.Length; i++) {
			
			if (firstIsEven) {
				while (molecula.atom [i].nr % 2 != 0) {
					molecula.atom [i].GetNumber ();
				}	
			} else {
				while (molecula.atom [i].nr % 2 == 0) {
					molecula.atom [i].GetNumber ();
				}
			}
			molecula.atom [i].setSprites ();
		}
		yield return new WaitForSeconds (delay);
		// Each run starts a fresh coroutine, so spawning repeats every 0.1 + delay seconds.
		StartCoroutine (SpawnMolecule ());
	}

	private void GetValue(GameObject target, MouseEventType type){
		if (type == MouseEventType.ON_CLICK) {
			// The clicked atom's molecule is found through the atom's parent.
			Molecule_Script m = target.transform.parent.gameObject.GetComponent<Molecule_Script> ();
			int index = System.Array.IndexOf (m.atom, target.GetComponent<Atom> ());
			
			if (m.atom[index].nr % 2 == 0) {
				Debug.Log ("Bad Click");
				sManager.Play (badFXClip);
				if (lifeHUD.decreaseLifes () == 0) {
				    Debug.Log ("END GAME BAD");
					die (0);
			    }
			} else if (m.atom[index].nr % 2 != 0) {
				sManager.Play (goodFXClip);
				Asked = Asked + 1;
				Instantiate (stretchFX, m.gameObject.transform.position, Quaternion.identity);
			    Destroy (m.gameObject);
				FinallGame ();
			}
		}
	}

	public int FinallGame(){
		if (Asked >= toAsk) {
			Debug.Log ("THE GAME IS END");
			die (1);
		}
		return Asked;
	}
}
