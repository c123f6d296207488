// Stand-in for the Unity engine (UnityEngine.dll, its UI and EventSystems parts) and for the
// Unity player that runs the scripts: only the members that the game's scripts and its host call.
// Nothing is drawn and there is no physics. The host (example/) registers the scenes, builds their
// objects and runs the frames through Player, which is not Unity's own API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>Turns the position by angle degrees about axis through point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = System.Numerics.Quaternion.CreateFromAxisAngle(
                System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(axis.x, axis.y, axis.z)), angle * MathF.PI / 180);
            var offset = System.Numerics.Vector3.Transform(
                new System.Numerics.Vector3(position.x - point.x, position.y - point.y, position.z - point.z), turn);
            position = new Vector3(point.x + offset.X, point.y + offset.Y, point.z + offset.Z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) => Player.invokes.Add((this, methodName, Player.time + time));
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>Like Unity, a new object belongs to the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                Player.scripts.Add(script);
            }
            return component;
        }

        /// <summary>Calls the method on every script of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                Player.Call(script, methodName, value);
            }
        }

        public static GameObject Find(string name) => Player.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Player.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioSource : Component { }

    public class AudioClip { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public static class Input
    {
        internal static KeyCode? pressed, down, up;

        public static bool GetKeyDown(KeyCode key) => down == key;

        public static bool GetKeyUp(KeyCode key) => up == key;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) => Player.pending = index;

        public static void LoadLevel(string name)
        {
            Player.pending = Player.scenes.FindIndex(s => s.name == name);
            if (Player.pending < 0)
            {
                Console.WriteLine($"Scene '{name}' couldn't be loaded: it is not in the build");
            }
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit: the game closes");
            Player.quit = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: opening " + url);
    }

    /// <summary>
    /// The player's part, for the host: the scenes in build order, the loaded scene's objects and
    /// scripts, and the frame loop.
    /// </summary>
    internal static class Player
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour script, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;
        internal static int pending = -1;
        internal static bool quit;

        /// <summary>The key reads as down in the next frame and as up in the one after.</summary>
        internal static void Press(KeyCode key) => Input.pressed = key;

        internal static void Frame()
        {
            if (pending >= 0)
            {
                objects.Clear();
                scripts.Clear();
                invokes.Clear();
                Application.loadedLevel = pending;
                pending = -1;
                Console.WriteLine($"Loading scene {Application.loadedLevel} \"{scenes[Application.loadedLevel].name}\"");
                scenes[Application.loadedLevel].build();
            }
            time += Time.timeScale / 60.0;
            Input.up = Input.down;
            Input.down = Input.pressed;
            Input.pressed = null;
            // An object that a Start shows gets its own Awake and Start before this frame's Updates.
            while (scripts.Any(s => !s.started && s.gameObject.activeInHierarchy))
            {
                foreach (var script in scripts.ToList().Where(s => !s.awake && s.gameObject.activeInHierarchy))
                {
                    script.awake = true;
                    Call(script, "Awake");
                }
                foreach (var script in scripts.ToList().Where(s => s.awake && !s.started && s.gameObject.activeInHierarchy))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (var script in scripts.ToList().Where(s => s.started && s.gameObject.activeInHierarchy))
            {
                Call(script, "Update");
            }
            // The margin absorbs the rounding of summed frame times.
            foreach (var call in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                invokes.Remove(call);
                Call(call.script, call.method);
            }
        }

        /// <summary>Calls a script's method by name, if it has one; like Unity's console, an exception is printed and the frame goes on.</summary>
        internal static void Call(MonoBehaviour script, string method, params object[] args)
        {
            var target = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                target?.Invoke(script, args);
            }
            catch (Exception e)
            {
                var error = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine($"{script.GetType().Name}.{method}: {error.GetType().Name}: {error.Message}");
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}
