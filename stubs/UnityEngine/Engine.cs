// Stands in for the Unity engine (UnityEngine): the player loop the host drives frame by frame
// (EngineHost), messages, coroutines and yield instructions, Time, Resources, PlayerPrefs,
// Application, Screen, Input and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: frames, pause/quit, resources and the scene roots.</summary>
    public static class EngineHost
    {
        /// <summary>
        /// Each frame moves the clock on by exactly this much, so deltaTime never varies with load;
        /// in Unity, each frame's length is measured.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        /// <summary>Where Resources.Load finds text assets (path + .json/.txt/.bytes).</summary>
        public static string ResourcesDirectory = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Application.persistentDataPath; PlayerPrefs live there.</summary>
        public static string PersistentDataPath = "./userdata";

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();  // in enabling order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool quiet;

        /// <summary>Scene roots in creation order (prefab assets are not in the scene).</summary>
        public static IEnumerable<GameObject> RootObjects => roots.Where(g => !g.isAsset).ToList();

        /// <summary>Destroys every object at once, forgets registered resources, restarts the clock
        /// and reloads PlayerPrefs from disk.</summary>
        public static void Reset()
        {
            quiet = true;
            try
            {
                // OnDestroy handlers may make new objects: those go too.
                for (int pass = 0; roots.Count > 0 && pass < 10; pass++)
                    foreach (GameObject g in roots.ToList()) DestroyNow(g);
                // OnDestroy handlers may also move objects under a parent already gone: those go too.
                foreach (MonoBehaviour b in behaviours.ToList()) if (!b.destroyed) DestroyNow(b.gameObject);
            }
            finally { quiet = false; }
            roots.Clear();
            behaviours.Clear();
            startQueue.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            resources.Clear();
            Time.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>One frame of 1/60 s: Start of the behaviours enabled since (in the order they were
        /// enabled, including those enabled by a Start), Update, coroutines, LateUpdate, then the objects
        /// destroyed during the frame.</summary>
        public static void Frame()
        {
            // Only Start, Update and LateUpdate are sent here, and FixedUpdate is never called;
            // Unity calls FixedUpdate on its fixed physics step.
            Time.Advance(FrameTime);
            int n = 0;
            for (; n < startQueue.Count; n++)
            {
                MonoBehaviour b = startQueue[n];
                if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
            }
            startQueue.RemoveRange(0, n);
            foreach (MonoBehaviour b in behaviours.ToList()) if (b.started && b.live && !b.destroyed) Send(b, "Update");
            RunCoroutines();
            foreach (MonoBehaviour b in behaviours.ToList()) if (b.started && b.live && !b.destroyed) Send(b, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Makes a prefab asset: it is outside the scene, its components get their fields
        /// filled but no messages; Instantiate makes live copies.</summary>
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            var g = new GameObject(name, components.Any(Cloner.IsUI), true) { isAsset = true };
            foreach (Type t in components) g.AddComponent(t);
            return g;
        }

        /// <summary>What Resources.Load returns for the path; a GameObject becomes a prefab asset.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
            if (asset is GameObject g && !g.isAsset)
            {
                if ((object)g.transform.parent != null) g.transform.SetParent(null, false);
                bool was = g.activeInHierarchy;
                g.isAsset = true;
                if (was) Propagate(g);
            }
        }
        internal static bool TryGetResource(string path, out Object asset) => resources.TryGetValue(path, out asset);

        /// <summary>OnApplicationPause(paused) on every active behaviour.</summary>
        public static void SetPaused(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToList()) if (b.live && !b.destroyed) Send(b, "OnApplicationPause", paused);
        }

        /// <summary>OnApplicationQuit on every behaviour that has woken, then PlayerPrefs.Save().</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToList()) if (b.awoken && !b.destroyed) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static void Propagate(GameObject go)
        {
            foreach (Component c in go.components.ToList()) c.Sync();
            foreach (Transform ch in go.transform.children.ToList()) if (ch.gameObject.m_Active) Propagate(ch.gameObject);
        }

        /// <summary>Calls a Unity message (private or public, declared by the game's classes).</summary>
        internal static void Send(Object target, string message, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), message, arg != null);
            if (m == null) return;
            try
            {
                object r = m.Invoke(target, arg == null ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { if (!quiet) Debug.LogException(e.InnerException); }
        }

        static MethodInfo Find(Type type, string name, bool boolArg)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            Type[] args = boolArg ? new[] { typeof(bool) } : Type.EmptyTypes;
            for (Type t = type; m == null && t != null && !Serializer.IsEngineType(t); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            return methods[(type, name)] = m;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner) c.done = true;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitFor = null;
            c.resumeAt = 0;
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine other) c.waitFor = other;
                else if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.lastFrame == Time.frameCount || (c.waitFor != null && !c.waitFor.done) || Time.time < c.resumeAt) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void QueueDestroy(Object o)
        {
            if (o && !destroyQueue.Any(q => ReferenceEquals(q, o))) destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = g.transform.Tree().ToList();
                foreach (GameObject go in tree)
                    foreach (Component c in go.components.ToList())
                        if (c is MonoBehaviour mb && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                foreach (GameObject go in tree)
                    foreach (Component c in go.components.ToList())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.components) c.destroyed = true;
                    go.destroyed = true;
                }
                Transform t = g.transform;
                if ((object)t.parent_ == null) roots.Remove(g); else t.parent_.children.Remove(t);
                t.parent_ = null;
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else
            {
                if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
                o.destroyed = true;
            }
        }
    }

    public class YieldInstruction { }

    /// <summary>Handle of a running coroutine; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine waitFor;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    /// <summary>Waits in scaled game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A yield that is polled every frame until keepWaiting is false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Waits in unscaled time.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1;
                return false;
            }
        }
    }

    /// <summary>The frame clock: 1/60 s a frame, deltaTime scaled by timeScale.</summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This advances only by the fixed frame time in Frame, so it stands still between frames
        /// and WaitForSecondsRealtime waits in whole frames; in Unity it is wall-clock time that
        /// keeps running.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>What the host registered for the path; else a text asset from ResourcesDirectory,
        /// a blank sprite, or a blank placeholder prefab / scriptable object (kept for the path).</summary>
        public static Object Load(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (EngineHost.TryGetResource(path, out Object found) && found)
            {
                if (type.IsInstanceOfType(found)) return found;
                if (found is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    string file = Path.Combine(EngineHost.ResourcesDirectory, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = name };
                }
                return null;
            }
            // Any sprite path gives a new blank sprite, even where no asset exists; Unity's
            // Resources.Load returns null when nothing is found at the path.
            if (type == typeof(Sprite)) return new Sprite { name = name };
            Object blank = null;
            // A missing prefab or concrete scriptable object is likewise made blank and
            // registered, so later loads of that path return the same object; Unity returns null
            // instead.
            if (type == typeof(GameObject)) blank = EngineHost.NewPrefab(name);
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                blank = ScriptableObject.CreateInstance(type);
                blank.name = name;
            }
            if (blank) EngineHost.RegisterResource(path, blank);
            return blank;
        }
    }

    /// <summary>Key-value store kept in one JSON file, playerprefs.json, under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };
        static Store store;
        static Store S => store ?? (store = Load());
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store Load()
        {
            try
            {
                if (File.Exists(FilePath)) return JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) ?? new Store();
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
            return new Store();
        }
        internal static void Reload() { store = null; }

        public static void SetInt(string key, int value) { DeleteKey(key); S.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); S.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); S.strings[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(S, options));
            File.Move(tmp, FilePath, true);
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        /// <summary>The game is built for Android.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// A fixed string here; Unity returns the bundle identifier set in the player settings.
        /// </summary>
        public static string identifier => "com.idlepark";
        /// <summary>
        /// The value is stored but ignored, because frames run only when the host calls
        /// EngineHost.Frame; Unity limits its frame rate to this value.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This always reports a local-network connection. The enum has no NotReachable member,
        /// which is the first value in Unity's, so these members' numbers also differ from Unity's.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Nothing is opened: the URL is printed to the console.</summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size defaults to 1080 by 1920 here instead of the real window or device screen.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        /// <summary>
        /// The new size takes effect at once and fullscreen is ignored; Unity applies a resolution
        /// change when the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Input
    {
        /// <summary>Where the pointer last was; set by whoever delivers the touch.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
    }

    /// <summary>Logs to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }
}
