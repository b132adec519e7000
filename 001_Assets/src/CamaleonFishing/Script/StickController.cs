/*
 * Flags whether the pointer is over this collider; a line can start only while this is set.
 */
using UnityEngine;

public class StickController : MonoBehaviour
{
    public bool mouseIsOnSun;
    void OnMouseEnter()
    {
        mouseIsOnSun = true;
    }
    void OnMouseExit()
    {
        mouseIsOnSun = false;
    }
    
    
}
