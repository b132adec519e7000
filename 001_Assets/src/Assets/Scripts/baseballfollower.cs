/*
 * Each frame copies toFollow's x, clamped to minX..maxX, and keeps its own y and z. For example, x
 * 12 with maxX 10 gives 10, and if minX exceeds maxX, maxX wins.
 */
using UnityEngine;

public class BaseballFollower : MonoBehaviour
{
    public Transform toFollow;
    public float minX;
    public float maxX;

    private Transform thisTransform;

	void Start ()
	{
        thisTransform = transform;
	}
	
	void Update ()
	{
        newPosX = toFollow.position.x;
        if (newPosX < minX)
        {
            newPosX = minX;
        }
        if (newPosX > maxX)
        {
            newPosX = maxX;
        }

        thisTransform.position = new Vector3(newPosX, thisTransform.position.y, thisTransform.position.z);
	}

    private float newPosX;
}
