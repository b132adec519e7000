/*
 * Deactivates its own GameObject whenever HideRobot is called.
 */
using UnityEngine;

public class RobotController : MonoBehaviour
{

    public void HideRobot()
    {
        this.gameObject.SetActive(false);
    }
}
