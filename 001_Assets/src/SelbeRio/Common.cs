// The maker's runtime library, SelbeRio.Common, written from its callers: the main camera's script and list helpers;
// also the namespaces that the scripts import and take nothing from, and the inspector's ReadOnly attribute.
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRio.Common
{
    /// <summary>On the main camera.</summary>
    public class EDUCam : MonoBehaviour
    {
        public static EDUCam Instance;
        public Camera attachedCamera;

        void Awake()
        {
            Instance = this;
            attachedCamera = GetComponent<Camera>();
        }
    }

    public static class ArrayUtils
    {
        /// <summary>Shuffles the list in place.</summary>
        public static void randomizeList<T>(ref List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }
    }
}

namespace SelbeRio.Ui
{
}

namespace SelbeRio.Observable
{
}

// Unity's UI package is not here; the scripts import it and take nothing from it.
namespace UnityEngine.UI
{
}

/// <summary>Shows a field read-only in the inspector; no effect outside the editor.</summary>
public class ReadOnlyAttribute : System.Attribute
{
}
