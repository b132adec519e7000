// Stand-in for the Unity engine's built-in components and services (UnityEngine): they hold their values;
// no rendering, no collision solving, no audio output (AudioSource.Play prints the clip's name).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, A, D, S, W, Mouse0 }

    public enum ForceMode2D { Force, Impulse }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogError(object message) => Engine.Print("ERROR: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false here; Unity gives true while the game runs inside its editor.
        /// </summary>
        public static bool isEditor => false;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => values[key] = value;
    }

    /// <summary>Mouse and keys, as the host sets them; the mouse buttons are KeyCode.Mouse0 (button 0).</summary>
    public static class Input
    {
        internal const KeyCode MouseKey = KeyCode.Mouse0;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always give false here, where Unity reports
        /// the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held.Contains(MouseKey);
        public static bool GetMouseButtonDown(int button) => button == 0 && down.Contains(MouseKey);
        public static bool GetMouseButtonUp(int button) => button == 0 && up.Contains(MouseKey);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    /// <summary>Screen and world coordinates are the same.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first Camera under any active root, with no tag or enabled check; Unity's main
        /// is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.roots.Where(r => r.activeInHierarchy).Select(r => r.GetComponentsInChildren<Camera>().FirstOrDefault()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Returns the point unchanged; Unity maps screen pixels through the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Sprite : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material material;
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }

    public class AudioClip : Object { }

    /// <summary>The stand-in's speaker: Play prints the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Engine.Print("[sound] " + (clip == null ? "(none)" : clip.name));
    }

    /// <summary>Alive for its duration after it starts (on waking, as with play on awake).</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        internal bool playing, stopped;
        float startTime;

        public void Play()
        {
            playing = true;
            stopped = false;
            startTime = Time.time;
        }

        public bool IsAlive() => playing && Time.time - startTime < duration;
    }

    /// <summary>Keeps enabled and the state last played.</summary>
    public class Animator : Behaviour
    {
        public string state;

        /// <summary>
        /// The layer is ignored and only the name is kept; Unity starts the state on that layer.
        /// </summary>
        public void Play(string stateName, int layer) => state = stateName;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public Collision2D(Collider2D collider) { this.collider = collider; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class SpringJoint2D : Behaviour
    {
        public Vector2 connectedAnchor;
    }

    /// <summary>
    /// Moves by its velocity and falls by gravity x gravityScale each frame unless kinematic or resting.
    /// Contacts come from the host: a dynamic body put against a solid collider stops and rests.
    /// </summary>
    public class Rigidbody2D : Component
    {
        const float Gravity = -9.81f, FixedDeltaTime = 0.02f;

        [SerializeField] Vector2 m_Velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;
        internal bool resting;

        public Vector2 velocity
        {
            get => m_Velocity;
            set
            {
                m_Velocity = value;
                if (value != Vector2.zero) resting = false;
            }
        }

        public bool IsSleeping() => resting;

        public bool IsTouching(Collider2D collider) =>
            Engine.contacts.Any(c => (c.a == collider && c.b.attachedRigidbody == this) || (c.b == collider && c.a.attachedRigidbody == this));

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            resting = false;
            m_Velocity = m_Velocity + force / mass * (mode == ForceMode2D.Impulse ? 1f : FixedDeltaTime);
        }

        /// <summary>
        /// The position is ignored, so no torque results; Unity also turns the body when the force
        /// acts off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(force, mode);

        internal void Rest()
        {
            if (isKinematic) return;
            m_Velocity = Vector2.zero;
            resting = true;
        }

        internal void Wake()
        {
            bool solid = Engine.contacts.Any(c => !c.a.isTrigger && !c.b.isTrigger && (c.a.attachedRigidbody == this || c.b.attachedRigidbody == this));
            if (!solid) resting = false;
        }

        internal static void Simulate(float dt)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                foreach (Rigidbody2D body in root.GetComponentsInChildren<Rigidbody2D>())
                {
                    if (body.isKinematic || body.resting) continue;
                    body.m_Velocity = body.m_Velocity + new Vector2(0, Gravity * body.gravityScale * dt);
                    body.transform.position = body.transform.position + (Vector3)(body.m_Velocity * dt);
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}
