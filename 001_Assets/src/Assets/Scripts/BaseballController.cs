/*
 * Dragging turns this object in 2D toward the cursor's world point, flattened to z 0, while
 * mainScript.canRotate is true; releasing clears that flag and calls ReleaseBaseball.
 */
using UnityEngine;
using SelbeRio;

public class BaseballController : MonoBehaviour
{
    public GolfInTheNight mainScript;

    private Transform thisTransform;
    private Vector3 mousePos;

	void Start ()
	{
        thisTransform = transform;
	}

    void OnMouseUp()
    {
        mainScript.canRotate = false;
        mainScript.ReleaseBaseball();
    }

	void OnMouseDrag()
	{
        if (!mainScript.canRotate) return;

        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mousePos.z = 0;

        thisTransform.LookAt2D(mousePos);
    }
}
