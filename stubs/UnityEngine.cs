// A stand-in for the Unity engine: only the members src/ calls, plus the scene and frame loop
// (Engine) that the host in example/ needs. No renderer; physics is moving bodies and box triggers.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public enum ForceMode { Impulse }

    public enum KeyCode { Space, Escape, LeftArrow, RightArrow, Alpha1, Alpha2, Alpha3, Alpha4 }

    public class Object
    {
        /// <summary>
        /// Removes a game object from the scene at once and does nothing for a component. Unity
        /// destroys either kind, and only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => Engine.scene.Remove(obj as GameObject);

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.parent = parent;
            foreach (var c in original.components)
            {
                // A shallow copy: fields still refer to whatever the original's fields refer to,
                // and no children are copied. Unity copies the whole hierarchy and remaps
                // references inside it.
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            Engine.scene.Add(clone);
            return clone;
        }

        /// <summary>
        /// The rotation argument is ignored, unlike Unity, which gives the clone that rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Instantiate(original, null);
            clone.transform.position = position;
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string name, tag;
        public Transform transform;
        public List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;

        public Vector3 position
        {
            // Ignores the parent's rotation and scale, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value + parent.position * -1;
        }
    }

    public class MonoBehaviour : Component { }
    public class ScriptableObject : Object { }
    public class Texture2D : Object { }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public float mass = 1;
        public void AddForce(Vector3 force, ForceMode mode) => linearVelocity = linearVelocity + force * (1 / mass);
    }

    // A box of the given size around its object's position.
    public class Collider : Component
    {
        public Vector2 size;
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Input
    {
        public static HashSet<KeyCode> held = new(), pressed = new();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static float GetAxisRaw(string axis) =>
            (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
    }

    // The scene and the frame loop that Unity would run.
    public static class Engine
    {
        public static List<GameObject> scene = new();
        static HashSet<(Collider, Collider)> touching = new();

        public static void Clear()
        {
            scene.Clear();
            Application.quitRequested = false;
        }

        static IEnumerable<Component> Live() =>
            scene.ToList().SelectMany(g => g.components.ToList()).Where(c => scene.Contains(c.gameObject));

        static void Send(Component c, string method, params object[] args) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

        // Awake, then Start, for each component new to the scene.
        public static void StartNew()
        {
            // Each component gets Awake and then Start before the next component's Awake. Unity
            // runs Awake on every object in a loaded scene before any Start.
            foreach (var c in Live().Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Awake");
                Send(c, "Start");
            }
        }

        public static void Frame(float length)
        {
            StartNew();
            Time.deltaTime = length * Time.timeScale;
            foreach (var c in Live()) Send(c, "Update");
            foreach (var body in Live().OfType<Rigidbody>())
                body.transform.position = body.transform.position + body.linearVelocity * Time.deltaTime;

            var colliders = Live().OfType<Collider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Overlap(colliders[i], colliders[j])) now.Add((colliders[i], colliders[j]));
            // Fires for any two newly overlapping boxes, with no Rigidbody or trigger setting
            // needed, as Unity requires.
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Trigger(a, b);
                Trigger(b, a);
            }
            touching = now;
        }

        static void Trigger(Collider to, Collider other)
        {
            foreach (var c in to.gameObject.components.ToList())
                if (scene.Contains(to.gameObject) && scene.Contains(other.gameObject)) Send(c, "OnTriggerEnter", other);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return System.Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && System.Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float maxValue, value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
