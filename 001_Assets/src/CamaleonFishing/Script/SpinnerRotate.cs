/*
 * Spins its object around the Z axis at rotateSpeed degrees per second, whatever the frame rate.
 */
using UnityEngine;

public class SpinnerRotate : MonoBehaviour
{
    public float rotateSpeed = 50f;
    Transform thisTransform;
    void Start ()
    {
        thisTransform = transform;
	}
	
	void Update ()
    {       
        thisTransform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
	}
}
