/*
 * Destroys its own GameObject once it drops below y -9.32, checked every frame.
 */
using UnityEngine;

public class RobotKill : MonoBehaviour {
	void Update () {
		if (transform.position.y < -9.32f) {
			Destroy (gameObject);
		}
	}
}
