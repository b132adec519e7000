/*
 * Stores two public integers, x and y, editable in the inspector.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour
{
    public int x;
    public int y;


}
