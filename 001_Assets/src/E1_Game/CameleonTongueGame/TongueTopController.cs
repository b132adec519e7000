using UnityEngine;

public class TongueTopController : MonoBehaviour
{

    public Transform parentTransform;
    public Transform endPos;

    private Transform thisTransform;

    // Use this for initialization
    void Start()
    {
        thisTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Overrides any other motion each frame: position follows endPos and rotation follows the
        // parent.
        thisTransform.position = endPos.position;
        thisTransform.rotation = parentTransform.rotation;

    }
}
