// Stand-in for the Unity player: the loop that calls the scripts' messages frame by frame, scene
// loading, Instantiate and Destroy, coroutines, and the engine's static services (Time, Input,
// Screen, Application, PlayerPrefs). The host (the example or a test) registers the scenes, sets the
// platform, feeds keys and button presses, and reads the trace of what a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        // Scene builders by name; a builder makes the scene's objects with new GameObject.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> trace = new List<string>();
        public static Action<string> onTrace;

        class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wait; }
        class Doomed { public Object obj; public float time; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Doomed> doomed = new List<Doomed>();
        static readonly List<Action> presses = new List<Action>();
        internal static string levelToLoad;
        internal static readonly List<KeyValuePair<string, AsyncOperation>> additive = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly List<Component> toAwaken = new List<Component>();
        static int building;
        static bool makingPrefab;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        public static void Reset()
        {
            objects.Clear(); routines.Clear(); doomed.Clear(); presses.Clear(); additive.Clear(); toAwaken.Clear();
            levelToLoad = null; building = 0; makingPrefab = false;
            trace.Clear(); onTrace = null;
            Input.held.Clear(); Input.down.Clear();
            Time.timeScale = 1;
            PlayerPrefs.Load(null);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.loadedLevelName = null;
            Physics2D.Reset();
            Social.Active = null;
        }

        // One frame: pending Start calls, one fixed step with physics (none while time is frozen),
        // Update, coroutines, LateUpdate, button presses, then queued Destroy calls and scene loads.
        public static void Frame()
        {
            foreach (MonoBehaviour b in Behaviours()) if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
            // Exactly one fixed step runs per frame here, while Unity runs as many fixed steps as
            // the elapsed time needs, which may be none or several.
            if (Time.timeScale != 0)
            {
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Each("Update");
            foreach (Routine r in routines.ToArray())
            {
                // Only destruction ends a coroutine in this stub; Unity also stops a script's
                // coroutines when its object is deactivated.
                if (r.owner.destroyed || r.owner.gameObject.destroyed) routines.Remove(r);
                else if ((r.wait -= Time.deltaTime) <= 0) Advance(r);
            }
            Each("LateUpdate");
            Action[] pressed = presses.ToArray();
            presses.Clear();
            foreach (Action press in pressed) Call(press, "button");
            foreach (Doomed d in doomed.ToArray())
            {
                if ((d.time -= Time.deltaTime) > 0) continue;
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
                Application.loadedLevelName = name;
                Build(name);
            }
            foreach (KeyValuePair<string, AsyncOperation> load in additive.ToArray())
            {
                additive.Remove(load);
                Build(load.Key);
                load.Value.isDone = true;
            }
            Input.down.Clear();
        }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        // Holds the keys for the given frames; they count as pressed down in the first.
        public static void Hold(IEnumerable<KeyCode> keys, int frames)
        {
            Input.held.UnionWith(keys);
            Input.down.UnionWith(keys);
            Frames(frames);
            Input.held.Clear();
        }

        // A button press, run in the next frame after LateUpdate.
        public static void Press(Action press) { presses.Add(press); }

        // Builds a prefab: its objects stay outside every scene, get no messages and are not found.
        public static GameObject Prefab(Func<GameObject> make)
        {
            makingPrefab = true;
            try { return make(); }
            finally { makingPrefab = false; }
        }

        internal static void Log(string line)
        {
            trace.Add(line);
            if (onTrace != null) onTrace(line);
        }

        internal static void Register(GameObject g)
        {
            if (makingPrefab) g.prefab = true;
            else objects.Add(g);
        }

        internal static List<GameObject> Live() { return objects.FindAll(g => g.activeInHierarchy); }

        static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

        static bool Runs(MonoBehaviour b) { return b.enabled && !b.destroyed && !b.gameObject.destroyed && b.gameObject.activeInHierarchy; }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Send(b, message);
        }

        // Calls the message by name on every script of the object, as collision messages do.
        internal static void SendAll(GameObject g, string message, object argument)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Send(b, message, argument);
        }

        internal static void Send(Component target, string message, object argument = null)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            if (method != null) Call(() => method.Invoke(target, argument == null ? null : new[] { argument }), type.Name + "." + message);
        }

        // A script's exception is put on the trace and the frame goes on, as in the engine.
        static void Call(Action action, string where)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Log("error: " + inner.GetType().Name + " in " + where + ": " + inner.Message + " " + inner.StackTrace?.Split('\n')[0].Trim());
            }
        }

        static void Build(string name)
        {
            Action make;
            if (!scenes.TryGetValue(name, out make)) { Log("error: no scene " + name); return; }
            building++;
            make();
            building--;
            Log("scene: " + name);
            Awaken(null);
        }

        // Awake runs when an active object is made; while a scene or a copy is being built, once
        // all of it exists. A null component flushes the pending ones.
        internal static void Awaken(Component c)
        {
            if (c != null)
            {
                if (c.gameObject.prefab || !(c is MonoBehaviour)) return;
                toAwaken.Add(c);
            }
            if (building > 0) return;
            Component[] pending = toAwaken.ToArray();
            toAwaken.Clear();
            // A component whose object is inactive at this point is dropped from the pending list
            // and never gets Awake, unlike Unity, which calls Awake once the object is first
            // activated.
            foreach (Component p in pending) if (!p.destroyed && p.gameObject.activeInHierarchy) Send(p, "Awake");
        }

        internal static void QueueDestroy(Object obj, float time)
        {
            if ((object)obj != null) doomed.Add(new Doomed { obj = obj, time = time });
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        // Copies the object, its children and components with their fields; references into the
        // copied tree point at the copies.
        internal static GameObject Instantiate(GameObject original)
        {
            building++;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.transform.localPosition = original.transform.position;
            copy.transform.localEulerAngles = original.transform.eulerAngles;
            copy.transform.localScale = original.transform.lossyScale;
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values) if (o is Component) Remap(o, map);
            building--;
            Awaken(null);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = original.tag;
            g.layer = original.layer;
            g.activeSelf = original.activeSelf;
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localEulerAngles = original.transform.localEulerAngles;
            g.transform.localScale = original.transform.localScale;
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component n = c.Copy();
                if (n is MonoBehaviour) ((MonoBehaviour)n).started = false;
                map[c] = n;
                g.Attach(n);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, map).transform.AttachTo(g.transform);
            }
            return g;
        }

        static void Remap(Object target, Dictionary<Object, Object> map)
        {
            Type type = target.GetType();
            FieldInfo[] all;
            if (!fields.TryGetValue(type, out all))
            {
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = type; t != null; t = t.BaseType) found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fields[type] = all = found.ToArray();
            }
            foreach (FieldInfo f in all)
            {
                object value = f.GetValue(target);
                Object o = value as Object;
                Object n;
                if (o != null && map.TryGetValue(o, out n)) f.SetValue(target, n);
                Object[] array = value as Object[];
                if (array == null) continue;
                Array copied = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) if ((object)array[i] != null && map.TryGetValue(array[i], out n)) copied.SetValue(n, i);
                f.SetValue(target, copied);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            bool more = false;
            Call(() => more = r.steps.MoveNext(), r.owner.GetType().Name + " coroutine");
            if (!more) { routines.Remove(r); return; }
            WaitForSeconds w = r.steps.Current as WaitForSeconds;
            r.wait = w == null ? 0 : w.seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A fixed 0.02 s scaled by timeScale, where Unity reports the real time the last frame
        /// took.
        /// </summary>
        public static float deltaTime { get { return 0.02f * timeScale; } }
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static float GetAxisRaw(string axis)
        {
            // Any other axis, Vertical included, reads 0 here; in Unity the default Vertical axis
            // follows the up and down arrows and an undefined axis name throws.
            if (axis != "Horizontal") return 0;
            return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the actual window or display size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name) { Player.levelToLoad = name; }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Player.additive.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        /// <summary>
        /// Only writes the address to the trace; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Player.Log("url: " + url); }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Kept in memory; where the host names a file, read from it and written to it by Save.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }

        // The scripts store integers only, so a string key is never set and reads as empty.
        public static string GetString(string key) { return ""; }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 2) values[parts[0]] = int.Parse(parts[1]);
            }
        }
    }
}
