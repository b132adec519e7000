using UnityEngine;

public class RotateController : MonoBehaviour {

    public float rotateSpeed = 10f;

	// Update is called once per frame
	void Update () {
        // Scaled by frame time: at 10 it turns 10 degrees per second around z.
        transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);	
	}
}
