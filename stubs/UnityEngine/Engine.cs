// Stand-in for the Unity engine (not Unity's code): the frame loop, scene loading, messages,
// coroutines, cloning, and the static services the scripts call (Time, Input, Screen, Application,
// Debug, Resources, SceneManager). A host program registers the scenes' builders and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resumeAt;
            public AsyncOperation waitFor;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static AsyncOperation pendingLoad;

        public static int activeScene = -1;
        public static bool quit;
        /// <summary>Where OpenURL, Quit and Debug.Log lines go.</summary>
        public static Action<string> output = Console.WriteLine;

        public static void AddScene(int buildIndex, Action build) => builders[buildIndex] = build;
        public static void AddResource(string name, Object asset) => resources[name] = asset;

        /// <summary>Takes a built object out of the scene: it never runs, and Instantiate copies it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        /// <summary>Forgets every object and scene, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList())
                DestroyNow(go);
            roots.Clear(); coroutines.Clear(); builders.Clear(); resources.Clear(); toDestroy.Clear(); keysDown.Clear();
            pendingLoad = null; activeScene = -1; quit = false; Time.time = 0;
        }

        public static void Load(int buildIndex)
        {
            foreach (var go in roots.Where(r => !r.dontDestroyOnLoad).ToList())
                DestroyNow(go);
            activeScene = buildIndex;
            // A build index with no registered builder gives an empty scene here, whereas Unity
            // refuses to load a scene that is missing from the build.
            if (builders.TryGetValue(buildIndex, out Action build))
                build();
            Settle();
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<GameObject>(Enumerable.Reverse(roots.ToList()));
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                    stack.Push(go.transform.children[i].gameObject);
            }
        }

        /// <summary>An object by its path from a root, active or not.</summary>
        public static GameObject FindAny(string path)
        {
            string[] parts = path.Split('/');
            Transform t = roots.Where(r => r.name == parts[0]).Select(r => r.transform).FirstOrDefault();
            for (int i = 1; i < parts.Length && t != null; i++)
                t = t.Find(parts[i]);
            return t?.gameObject;
        }

        /// <summary>The components of type T on the objects active in the scene.</summary>
        static List<T> Active<T>() => SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Running(bool needStarted) => Active<MonoBehaviour>().Where(b => b.enabled && (!needStarted || b.started)).ToList();

        /// <summary>Awake for every new behaviour of an active object, then Start for each enabled one.</summary>
        public static void Settle()
        {
            // Awake waits for the next Settle here, where Unity calls it as soon as an active
            // object is instantiated; OnEnable and OnDisable are never sent.
            for (int round = 0; round < 100; round++)
            {
                var sleeping = Active<MonoBehaviour>().Where(b => !b.awoken).ToList();
                foreach (var b in sleeping)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                var waiting = Running(false).Where(b => !b.started).ToList();
                foreach (var b in waiting)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                if (sleeping.Count == 0 && waiting.Count == 0) return;
            }
        }

        /// <summary>One frame: FixedUpdate, physics, Update, coroutines, LateUpdate, then destroys and a scene load.</summary>
        public static void Frame()
        {
            Settle();
            // FixedUpdate and the physics step run once a frame here, while Unity runs them as
            // many times as fixed steps fit in the elapsed time.
            Each("FixedUpdate");
            foreach (var rb in Active<Rigidbody>())
                rb.Step(Time.fixedDeltaTime);
            Each("Update");
            StepCoroutines();
            Each("LateUpdate");
            foreach (var c in Active<Component>())
                c.Tick(Time.deltaTime);
            keysDown.Clear();
            Time.time += Time.deltaTime;
            foreach (var go in toDestroy.ToList())
                DestroyNow(go);
            toDestroy.Clear();
            if (pendingLoad != null)
            {
                if (pendingLoad.progress < 0.9f) pendingLoad.progress = 0.9f;
                else if (pendingLoad.allowSceneActivation)
                {
                    var load = pendingLoad;
                    pendingLoad = null;
                    Load(load.buildIndex);
                    load.progress = 1;
                    load.isDone = true;
                }
            }
        }

        static void Each(string method)
        {
            foreach (var b in Running(true))
                if (!b.destroyed && b.gameObject.activeInHierarchy && b.enabled)
                    Call(b, method);
        }

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (Time.time < c.resumeAt || (c.waitFor != null && !c.waitFor.isDone)) continue;
                if (!c.routine.MoveNext()) { coroutines.Remove(c); continue; }
                // Any other yielded value, such as a nested coroutine, resumes the routine next
                // frame here; Unity would wait for that coroutine to finish.
                c.waitFor = c.routine.Current as AsyncOperation;
                c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            }
        }

        /// <summary>Calls a script's method by name (any access), if it has one that takes args.</summary>
        public static object Call(Component target, string method, params object[] args)
        {
            var key = (target.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                for (Type t = target.GetType(); t != null && info == null; t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                methods[key] = info;
            }
            if (info == null) return null;
            try
            {
                return info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + e.InnerException.Message);
                return null;
            }
        }

        internal static void Destroy(GameObject go)
        {
            if (go != null) toDestroy.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                Call(b, "OnDestroy");
            foreach (var child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else roots.Remove(go);
        }

        /// <summary>Copies an object with its children and components; references inside the copied tree point into the copy.</summary>
        internal static GameObject Clone(GameObject original, Action<Transform> place)
        {
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CloneTree(original, map, pairs);
            // Every field is copied, private and non-serialized ones too, whereas Unity's
            // Instantiate copies only serialized fields and leaves the rest at their initial
            // values.
            foreach (var (from, to) in pairs)
                for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(from);
                        // A UnityEvent comes out with no listeners, while Unity's copy keeps the
                        // listeners stored in the serialized event.
                        if (v is UnityEvent) v = new UnityEvent();
                        else if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                        f.SetValue(to, v);
                    }
            place?.Invoke(copy.transform);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            // The copy keeps the original's name, where Unity appends "(Clone)" to an instantiated
            // object's name.
            var go = new GameObject(original.name) { tag = original.tag };
            go.SetActive(original.activeSelf);
            go.transform.position = original.transform.position;
            go.transform.rotation = original.transform.rotation;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (var c in original.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(go.transform);
            return go;
        }

        /// <summary>Physics' part: a trigger (or collision) contact between two objects, sent to both sides.</summary>
        public static void Contact(GameObject a, GameObject b, bool trigger)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy) return;
            if (trigger)
            {
                a.SendMessage("OnTriggerEnter", cb);
                b.SendMessage("OnTriggerEnter", ca);
            }
            else
            {
                a.SendMessage("OnCollisionEnter", new Collision { collider = cb });
                b.SendMessage("OnCollisionEnter", new Collision { collider = ca });
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s a frame here, where Unity gives the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        /// <summary>Holds the key down for the next frame.</summary>
        public static void Press(KeyCode key) => Engine.keysDown.Add(key);
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
    }

    public static class Application
    {
        /// <summary>
        /// A fixed folder here, in place of Unity's per-platform data folder.
        /// </summary>
        public static string persistentDataPath = ".";
        public static string version = "1.0";
        /// <summary>
        /// Only writes a line here; Unity opens the address in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.output("OpenURL " + url);
        /// <summary>
        /// Only raises a flag the host can read; Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            Engine.quit = true;
            Engine.output("Application.Quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.output("Debug.Log " + message);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            Engine.resources.TryGetValue(path, out Object o) ? o as T : null;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal int buildIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) =>
            Engine.pendingLoad = new AsyncOperation { buildIndex = sceneBuildIndex, progress = 0.9f };

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.pendingLoad = new AsyncOperation { buildIndex = sceneBuildIndex };

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in listeners.ToList()) l();
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Named by AudioManager's using directive only.</summary>
    public class AudioMixer : Object { }
}
