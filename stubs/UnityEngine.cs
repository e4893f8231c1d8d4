// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement) and the Android phone it
// runs on, so that src/ builds and runs on .NET. It holds only what src/ calls, plus the host's side
// (marked so): Engine builds scenes, runs frames and starts afresh, and the host feeds the tilt, the
// back key and collisions. Nothing is drawn and no collision is detected.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);
        public static Vector2 left => new Vector2(-1f, 0f);
        public float sqrMagnitude => x * x + y * y;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object tests false, as it does in the engine.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// The object is gone at once and its components' OnDestroy run.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => Engine.Kept.Add((GameObject)target);
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Finds a live, active object by name; null when there is none.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        /// <summary>
        /// Calls the method of that name, private ones too, on every component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToList())
            {
                Engine.Send(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine to its first yield now; Engine resumes it frame by frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collision2D
    {
        /// <summary>
        /// Host's side: the host delivers a collision with the object the ball touched.
        /// </summary>
        public Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("sound: " + clip.name + " at volume " + volume * volumeScale);
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class WaitForSeconds
    {
        internal float left;
        public WaitForSeconds(float seconds) { left = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal int sceneBuildIndex;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => Engine.Step * timeScale;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>
        /// Host's side: the phone's tilt; x is the sideways tilt.
        /// </summary>
        public static Vector3 acceleration;
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        /// <summary>
        /// Host's side: the key is down during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key) => Down.Add(key);
    }

    public static class Application
    {
        /// <summary>
        /// A desktop host has no Android package, so this is always empty; nothing sets it.
        /// </summary>
        public static string bundleIdentifier => "";
        public static int targetFrameRate = -1;

        public static void OpenURL(string url) => Console.WriteLine("device: opens " + url);
        public static void Quit() => Console.WriteLine("device: the game quit");
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout = -2;
    }

    /// <summary>
    /// Stands for the phone's Java side: an object keeps what is called on it, and startActivity
    /// prints what the activity was asked to show.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string className;
        private readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
            {
                Console.WriteLine("device: shows " + args[0]);
            }
        }

        public T GetStatic<T>(string fieldName) => (T)(typeof(T) == typeof(string) ? className + "." + fieldName : (object)new AndroidJavaObject(fieldName));

        public T CallStatic<T>(string methodName, params object[] args) => new AndroidJavaObject(className).Call<T>(methodName, args);

        public override string ToString() => className + " { " + string.Join("; ", calls) + " }";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>
    /// Host's side: the engine's loop. Each frame is one fixed step of Step seconds, scaled by
    /// Time.timeScale.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        /// <summary>
        /// The live objects, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> Kept = new HashSet<GameObject>();
        private static readonly List<(MonoBehaviour Owner, IEnumerator Routine)> Routines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>
        /// Starts afresh: every object gone, time and input reset, no scene activated yet.
        /// </summary>
        public static void Reset()
        {
            Kept.Clear();
            DestroyScene();
            Routines.Clear();
            SceneManager.Loads.Clear();
            SceneManager.ActiveIndex = 0;
            Time.timeScale = 1f;
            Input.acceleration = new Vector3(0f, 0f);
            Input.Down.Clear();
        }

        /// <summary>
        /// Starts afresh in the scene with this build index.
        /// </summary>
        public static void Start(int buildIndex)
        {
            Reset();
            Activate(buildIndex);
        }

        /// <summary>
        /// The old scene goes, the scene's builder makes the new objects, then Awake runs on them.
        /// </summary>
        private static void Activate(int buildIndex)
        {
            DestroyScene();
            int First = Objects.Count;
            SceneManager.Builders[buildIndex]();
            SceneManager.ActiveIndex = buildIndex;
            foreach (Component c in Objects.Skip(First).SelectMany(o => o.components).ToList())
            {
                if (c.gameObject) Send(c, "Awake");
            }
        }

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad goes.
        /// </summary>
        private static void DestroyScene()
        {
            foreach (GameObject o in Objects.Where(o => !Kept.Contains(o)).ToList())
            {
                Destroy(o);
            }
        }

        /// <summary>
        /// One frame: a scene whose activation is allowed loads, Start runs on what has not started,
        /// FixedUpdate and the physics step run while time runs, then Update, then coroutines.
        /// </summary>
        public static void Frame()
        {
            AsyncOperation Load = SceneManager.Loads.FirstOrDefault(l => l.allowSceneActivation);
            if (Load != null)
            {
                SceneManager.Loads.Remove(Load);
                Activate(Load.sceneBuildIndex);
            }
            foreach (Component c in Live().Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                foreach (Rigidbody2D Body in Live().OfType<Rigidbody2D>())
                {
                    Body.velocity += new Vector2(0f, -9.81f) * Time.deltaTime;
                    Vector3 P = Body.transform.position;
                    Body.transform.position = new Vector3(P.x + Body.velocity.x * Time.deltaTime, P.y + Body.velocity.y * Time.deltaTime, P.z);
                }
            }
            Each("Update");
            foreach ((MonoBehaviour Owner, IEnumerator Routine) r in Routines.ToList())
            {
                if (r.Owner && r.Routine.Current is WaitForSeconds Wait && (Wait.left -= Time.deltaTime) > 0)
                {
                    continue;
                }
                if (!r.Owner || !r.Routine.MoveNext())
                {
                    Routines.Remove(r);
                }
            }
            Input.Down.Clear();
        }

        /// <summary>
        /// Runs frames for this many seconds of the host's clock, paused or not.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++)
            {
                Frame();
            }
        }

        private static IEnumerable<Component> Live() => Objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

        private static void Each(string message)
        {
            foreach (Component c in Live())
            {
                if (c) Send(c, message);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Routines.Add((owner, routine));
            }
        }

        internal static void Destroy(GameObject o)
        {
            if (!o) return;
            o.destroyed = true;
            Objects.Remove(o);
            foreach (Component c in o.components)
            {
                c.destroyed = true;
                Send(c, "OnDestroy");
            }
        }

        /// <summary>
        /// Messages are found by name, private ones too, as the engine does.
        /// </summary>
        internal static void Send(Component c, string message, object value = null)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Host's side: each build index's builder makes that scene's objects and wires their fields.
        /// </summary>
        public static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();
        internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
        internal static int ActiveIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = ActiveIndex };

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation Load = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
            Loads.Add(Load);
            return Load;
        }
    }
}
