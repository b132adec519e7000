/*
 * Each SpawnWaves call spawns one molecule prefab at this object's position and launches it toward
 * goToThisPositions with LauchForce. The prefab is picked by a Randomizer that is reset whenever
 * it runs out of numbers, and Init must run before the first call.
 */
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using UnityEngine;

public class Spawner : MonoBehaviour {

	public Molecule_Script[] spawnPrefabs;
	public GameObject goToThisPositions;
	public float LauchForce;
	public float spawnWait;
	public float startWait;
	private Randomizer spawner;

	public void Init(){
		spawner = new Randomizer (spawnPrefabs);
	}

	public Molecule_Script SpawnWaves()
	{
		if (!spawner.randomRule.hasNumbersLeft ()) 
		{
			spawner.randomRule.Reset ();
		}

		Molecule_Script whatToSpawn = spawnPrefabs[spawner.getRandom()];

		Quaternion spawnRotation = Quaternion.identity;
		Molecule_Script clone = Instantiate(whatToSpawn, transform.position, spawnRotation);
		Geom.launchObj (clone.gameObject, transform.position, goToThisPositions.transform.position, LauchForce);

		return clone;
	}
}
