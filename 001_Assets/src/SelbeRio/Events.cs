// The maker's runtime library, SelbeRio.Events, written from its callers: mouse, collider and keyboard events
// raised as C# events, and GetOrAddComponent.
using System.Collections.Generic;
using SelbeRio.Visual;
using UnityEngine;

namespace SelbeRio.Events
{
    /// <summary>Members that share a value are the same event under the names the games use.</summary>
    public enum MouseEventType
    {
        DOWN = 0, MouseDown = 0, MOUSE_DOWN = 0, LEFT_PRESSED = 0,
        UP = 1,
        ON_CLICK = 2, MOUSE_CLICK = 2
    }

    /// <summary>Raises MouseEvent with its object's T: DOWN on press, UP on release, ON_CLICK on a click.</summary>
    public class GenericMouseEvent<T> : MonoBehaviour where T : Object
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        void Raise(MouseEventType type)
        {
            T target = typeof(T) == typeof(GameObject) ? gameObject as T : GetComponent<T>();
            MouseEvent?.Invoke(target, type);
        }

        void OnMouseDown() => Raise(MouseEventType.DOWN);
        void OnMouseUp() => Raise(MouseEventType.UP);
        void OnMouseUpAsButton() => Raise(MouseEventType.ON_CLICK);
    }

    public class MouseEventSystem : GenericMouseEvent<GameObject> { }

    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence> { }

    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);

        public event ColliderDelegate TriggerEntered;
        public event ColliderDelegate TriggerExited;
        public event ColliderDelegate ColliderEntered;

        void OnTriggerEnter2D(Collider2D other) => TriggerEntered?.Invoke(this, other);
        void OnTriggerExit2D(Collider2D other) => TriggerExited?.Invoke(this, other);
        void OnCollisionEnter2D(Collision2D collision) => ColliderEntered?.Invoke(this, collision.collider);
    }

    public enum KeyboardEventType { DOWN, PRESSED, UP }

    /// <summary>Reports each watched key every frame: DOWN on press, PRESSED while held (the press frame too), UP on release.</summary>
    public class KeyboardEventSystem : MonoBehaviour
    {
        static KeyboardEventSystem instance;

        public delegate void KeyboardDelegate(KeyboardEventType type, KeyCode key);

        public event KeyboardDelegate KeyBoardEvent;

        readonly List<KeyCode> keys = new List<KeyCode>();
        readonly List<KeyValuePair<KeyCode, KeyCode>> maps = new List<KeyValuePair<KeyCode, KeyCode>>();

        public static KeyboardEventSystem getInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("KeyboardEventSystem").AddComponent<KeyboardEventSystem>();
            }
            return instance;
        }

        public void addKey(KeyCode key)
        {
            if (!keys.Contains(key)) keys.Add(key);
        }

        public void removeKey(KeyCode key) => keys.Remove(key);

        /// <summary>Pressing "from" reports "to".</summary>
        public void addMap(KeyCode from, KeyCode to) => maps.Add(new KeyValuePair<KeyCode, KeyCode>(from, to));

        /// <summary>Drops the maps from or to key.</summary>
        public void removeMap(KeyCode key) => maps.RemoveAll(m => m.Key == key || m.Value == key);

        void Update()
        {
            foreach (KeyCode key in keys.ToArray())
            {
                List<KeyCode> sources = new List<KeyCode> { key };
                foreach (KeyValuePair<KeyCode, KeyCode> map in maps)
                {
                    if (map.Value == key) sources.Add(map.Key);
                }
                if (sources.Exists(Input.GetKeyDown)) KeyBoardEvent?.Invoke(KeyboardEventType.DOWN, key);
                if (sources.Exists(Input.GetKey)) KeyBoardEvent?.Invoke(KeyboardEventType.PRESSED, key);
                if (sources.Exists(Input.GetKeyUp)) KeyBoardEvent?.Invoke(KeyboardEventType.UP, key);
            }
        }
    }

    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component, new()
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}

namespace SelbeRio
{
    public static class TransformExtensions
    {
        /// <summary>Turns about z so that the x axis points at the target.</summary>
        public static void LookAt2D(this Transform transform, Vector3 target)
        {
            Vector3 direction = target - transform.position;
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }
    }
}
