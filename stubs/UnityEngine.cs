// Stand-in for the UnityEngine runtime: only the members the game calls. It draws and plays nothing;
// it keeps the state that the game's scripts set so that the player (Player.cs) and tests can read it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, this has no overloaded == and no destroyed state, so comparisons are
    /// plain reference checks.
    /// </summary>
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
        }

        public Transform transform { get; }
        public bool activeSelf => active;

        /// <summary>
        /// Only sets the flag, whereas Unity also calls OnEnable or OnDisable and affects children.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => Player.Add(this, type, true);

        // A blank scene has whatever component the code looks up: a missing one is added, filled like the scene.
        public T GetComponent<T>() where T : Component
        {
            foreach (var c in components)
                if (c is T t) return t;
            return AddComponent<T>();
        }

        /// <summary>
        /// Searches this object alone, whereas Unity also searches its children.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component => GetComponent<T>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartRoutine(routine);
    }

    public class Transform
    {
        internal GameObject owner;
        public string name => owner.name;
        public Vector3 position { get; set; }
        public Transform parent { get; set; }
        /// <summary>
        /// Fixed regardless of rotation; in Unity, forward follows the transform's rotation.
        /// </summary>
        public Vector3 forward => new Vector3(0, 0, 1);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Collider : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        // Orthographic: the screen's height spans twice orthographicSize world units around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// Settable here; in Unity it is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here so tests can switch sizes; Unity's Screen.width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 1334;
        public static int height { get; set; } = 750;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only, so values last for the process alone, whereas Unity saves them
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) ? v : "";
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error instead of Unity's console.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    // Assets lie beside the program under Resources/: text assets as .txt, anything else as XmlSerializer .xml.
    public static class Resources
    {
        static readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset))
                return File.Exists(file + ".txt") ? (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file + ".txt") } : null;
            if (!File.Exists(file + ".xml")) return null;
            if (!serializers.TryGetValue(typeof(T), out var xs)) serializers[typeof(T)] = xs = new XmlSerializer(typeof(T));
            using (var stream = File.OpenRead(file + ".xml")) return (T)xs.Deserialize(stream);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The player reads and clears the request; nothing is loaded here.
        public static string requested { get; set; }
        public static void LoadScene(string sceneName) => requested = sceneName;
    }
}

// The game only imports this namespace; a type must stand in it for the import to compile.
namespace UnityEngine.UI
{
    internal static class Namespace { }
}
