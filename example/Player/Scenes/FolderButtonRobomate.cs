// Scene of FolderButtonRobomate: a button that asks Windows Explorer to open the "Resurse" folder.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void FolderButtonRobomate()
    {
        MainCamera();
        Obj<FolderButtonRobomate>("folder").gameObject.AddComponent<BoxCollider2D>();
    }
}
