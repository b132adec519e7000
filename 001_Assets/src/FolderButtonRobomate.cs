/*
 * Opens Windows Explorer on the folder named by folderName inside the process's current working
 * directory whenever this object gets a mouse-down.
 */
using UnityEngine;
using SelbeRio.Events;
using System.Diagnostics;
using System.IO;

public class FolderButtonRobomate : MonoBehaviour
{
    public string folderName = "Resurse";

    void Start()
    {
        this.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(doOpenFolder);
    }

    private void doOpenFolder(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MOUSE_DOWN)
        {
            // The path is wrapped in quotes so that spaces in it stay within one argument.
            Process.Start("explorer.exe", "\"" + Path.GetFullPath(".") + "\\" + folderName + "\"");
        }
    }
}
