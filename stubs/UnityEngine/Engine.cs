// Engine stand-in (not the engine): runs the scripts' messages and coroutines in the engine's
// order, loads the scenes and resources the host registered, and keeps time and input. Host is
// the engine's side of it, for the start and the tests (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        /// <summary>Destroys every object and forgets scenes, resources, prefs and input.</summary>
        public static void Reset() { Engine.Reset(); }
        public static void AddScene(string name, Action build)
        {
            if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
            Engine.scenes[name] = build;
        }
        /// <summary>The object becomes an asset: it runs no messages and is not found; Instantiate
        /// of it gives a live copy.</summary>
        public static void AddResource(string path, Object asset)
        {
            Engine.resources[path] = asset;
            Engine.MakeAsset(asset);
        }
        public static void Frame() { Engine.Frame(); }
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-4); i > 0; i--) Engine.Frame();
        }
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Engine.keys.Add(key); else Engine.keys.Remove(key);
        }
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            Engine.mousePosition = screenPosition;
            Engine.mouseHeld = held;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<GameObject> built = new List<GameObject>();
        static bool building;
        internal static string pendingLevel;
        internal static string loadedLevelName = "";
        internal static int loadedLevel;

        internal static double time, unscaledTime, levelLoadTime, fixedTime;
        internal static float timeScale = 1f, deltaTime;
        internal static int frameCount;
        internal static bool inFixedUpdate;

        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static bool mouseHeld, lastMouseHeld;
        internal static Vector3 mousePosition;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent != null) continue;
                try { DestroyNow(go); }
                catch (Exception e) { Debug.Log("Reset: " + e.Message); }
            }
            objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); built.Clear();
            scenes.Clear(); sceneOrder.Clear(); resources.Clear();
            pendingLevel = null; loadedLevelName = ""; loadedLevel = 0; building = false;
            time = unscaledTime = levelLoadTime = fixedTime = 0; timeScale = 1f; deltaTime = 0; frameCount = 0;
            keys.Clear(); lastKeys.Clear(); mouseHeld = lastMouseHeld = false; mousePosition = Vector3.zero;
            PlayerPrefs.DeleteAll();
            AudioListener.volume = 1f;
            Random.rng = new System.Random(0);
            Physics.ignored.Clear();
            Gizmos.drawn.Clear();
        }

        // ---------------------------------------------------------------- objects and messages
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building) { go.awaitingBuild = true; built.Add(go); }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (go.IsLive) Awaken(c);
            return c;
        }

        static void Awaken(Component c)
        {
            c.awoken = true;
            c.EngineAwake();
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null) return;
            Call(m, "Awake", null, false);
            if (m.enabled && c.owner.IsLive && !c.destroyed) Call(m, "OnEnable", null, false);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.IsLive) return;
                if (!c.awoken) Awaken(c);
                else if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Call((MonoBehaviour)c, "OnEnable", null, false);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null || !m.awoken) continue;
                if (m.enabled) Call(m, "OnDisable", null, false);
                StopCoroutines(m);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.destroyed || go.activeSelf == value) return;
            bool wasLive = go.IsLive;
            go.activeSelf = value;
            if (!wasLive && go.IsLive) Activate(go);
            else if (wasLive && !go.IsLive) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null || b.IsGone || !b.awoken || !b.owner.IsLive) return;
            Call(m, b.enabled ? "OnEnable" : "OnDisable", null, false);
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static MethodInfo find(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { found = mi; break; }
            return byName[name] = found;
        }

        /// <summary>Calls a message on a script, any access level, inherited too; an IEnumerator
        /// that it returns runs as a coroutine. What it throws reaches the caller.</summary>
        static void Call(MonoBehaviour m, string name, object arg, bool hasArg)
        {
            MethodInfo mi = find(m.GetType(), name);
            if (mi == null) return;
            object[] args = mi.GetParameters().Length == 0 ? null : new object[] { hasArg ? arg : null };
            object result;
            try { result = mi.Invoke(m, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            IEnumerator routine = result as IEnumerator;
            if (routine != null) StartCoroutine(m, routine);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasArg)
        {
            if (!go.IsLive) return;
            // A script without the named method is skipped silently; Unity's SendMessage by
            // default logs an error when no script on the object receives the message.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, name, value, hasArg);
        }

        /// <summary>
        /// An exception from one script ends the whole frame here and reaches the host, skipping
        /// the scripts after it and every later phase; Unity logs it and goes on with the next
        /// script.
        /// </summary>
        static void Each(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && m.started && m.enabled && !m.destroyed && go.IsLive) Call(m, message, null, false);
                }
            }
        }

        static void StartPhase()
        {
            for (bool any = true; any; )
            {
                any = false;
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.IsLive) continue;
                    foreach (Component c in go.components.ToArray())
                    {
                        MonoBehaviour m = c as MonoBehaviour;
                        if (m == null || m.started || !m.awoken || !m.enabled || m.destroyed || !go.IsLive) continue;
                        m.started = any = true;
                        Call(m, "Start", null, false);
                    }
                }
            }
        }

        internal static Object[] FindAll(Type type, int max)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (!go.IsLive) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
                if (found.Count >= max) break;
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour m, string name, object arg)
        {
            MethodInfo mi = find(m.GetType(), name);
            return StartCoroutine(m, (IEnumerator)mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new object[] { arg }), name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine, string name = null)
        {
            if (m.IsGone || !m.owner.IsLive)
            {
                // Unity reports this as an error; here it is a plain log line, and the caller gets
                // null.
                Debug.Log("Coroutine couldn't be started because the game object '" + m.owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = m;
            co.name = name;
            co.routines.Push(routine);
            m.coroutines.Add(co);
            coroutines.Add(co);
            step(co);
            return co;
        }

        static void step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.routines.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch { finish(co); throw; }
                if (!more)
                {
                    co.routines.Pop();
                    if (co.routines.Count == 0) finish(co);
                    continue;
                }
                if (top.Current is IEnumerator) { co.routines.Push((IEnumerator)top.Current); continue; }
                co.waitingOn = top.Current;
                co.yieldFrame = frameCount;
                if (co.waitingOn is WaitForSeconds) co.resumeTime = time + ((WaitForSeconds)co.waitingOn).seconds;
                return;
            }
        }

        static void finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            co.owner.coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour m, string name = null)
        {
            foreach (Coroutine co in m.coroutines.ToArray()) if (name == null || co.name == name) finish(co);
        }

        static void resume(bool fixedStep)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.yieldFrame >= frameCount) continue;
                object w = co.waitingOn;
                bool ready;
                if (w is WaitForFixedUpdate) ready = fixedStep;
                else if (fixedStep) ready = false;
                else if (w is WaitForSeconds) ready = time >= co.resumeTime - 1e-6;
                else if (w is Coroutine) ready = ((Coroutine)w).done;
                else ready = true;
                if (ready) step(co);
            }
        }

        // ---------------------------------------------------------------- frames and scenes
        internal static void Frame()
        {
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                load(level);
            }
            frameCount++;
            // Every frame lasts exactly FrameTime of unscaled time. At timeScale 1, each frame
            // runs one FixedUpdate; at 0.5, one runs every second frame; at 0, none run. Unity's
            // frames vary in length and are not tied to the fixed step.
            float dt = Host.FrameTime * timeScale;
            time += dt;
            unscaledTime += Host.FrameTime;
            deltaTime = dt;
            StartPhase();
            while (timeScale > 0 && fixedTime + Host.FrameTime <= time + 1e-6)
            {
                fixedTime += Host.FrameTime;
                inFixedUpdate = true;
                try { Each("FixedUpdate"); resume(true); }
                finally { inFixedUpdate = false; }
            }
            Each("Update");
            resume(false);
            foreach (GameObject go in objects.ToArray())
                if (go.IsLive)
                    foreach (Component c in go.components.ToArray())
                        if (c is Animation && ((Animation)c).enabled) ((Animation)c).Advance(dt);
            Each("LateUpdate");
            // OnGUI runs once per frame here; Unity calls it several times per frame, once for
            // each GUI event such as layout, repaint and input.
            Each("OnGUI");
            FlushDestroys();
            lastKeys = new HashSet<KeyCode>(keys);
            lastMouseHeld = mouseHeld;
        }

        static void load(string level)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.persistent && !go.destroyed) DestroyNow(go);
            loadedLevelName = level;
            loadedLevel = sceneOrder.IndexOf(level);
            levelLoadTime = time;
            Debug.Log("Loaded level " + level);
            Action build;
            built.Clear();
            building = true;
            // A name the host never added builds nothing, yet the old scene's objects have already
            // been destroyed and loadedLevel becomes -1; Unity reports an error for a level that
            // is not in the build and keeps the current scene.
            try { if (scenes.TryGetValue(level, out build)) build(); }
            finally { building = false; }
            GameObject[] made = built.ToArray();
            built.Clear();
            foreach (GameObject go in made) go.awaitingBuild = false;
            foreach (GameObject go in made) if (go.IsLive) Activate(go);
            foreach (GameObject go in objects.ToArray()) SendMessage(go, "OnLevelWasLoaded", loadedLevel, true);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        internal static void MakeAsset(Object asset)
        {
            asset.isAsset = true;
            GameObject go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
            if (go == null) return;
            go.isAsset = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.isAsset = true;
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.Children()) MakeAsset(child.gameObject);
        }

        // ---------------------------------------------------------------- destroying
        internal static void QueueDestroy(Object obj)
        {
            // Destroying a Transform is ignored silently here, where Unity refuses it with an
            // error.
            if (!ReferenceEquals(obj, null) && !(obj is Transform)) destroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
                bool live = go.IsLive;
                foreach (Component c in go.components.ToArray()) retire(c, live);
                go.destroyed = true;
                objects.Remove(go);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            }
            else if (comp != null)
            {
                retire(comp, comp.owner.IsLive);
                comp.owner.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        static void retire(Component c, bool live)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null && m.awoken && !m.destroyed)
            {
                if (live && m.enabled) Call(m, "OnDisable", null, false);
                Call(m, "OnDestroy", null, false);
                StopCoroutines(m);
            }
            c.destroyed = true;
        }

        // ---------------------------------------------------------------- instantiating
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null)
            {
                Object plain = original.CloneRaw();
                plain.isAsset = false;
                plain.name = original.name + "(Clone)";
                return plain;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject[]> pairs = new List<GameObject[]>();
            GameObject root = cloneTree(src, null, map, pairs);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component) copyFields((Component)pair.Key, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.rotation = rotation ?? src.transform.rotation;
            // A clone of an asset always starts active at its root, even when the asset itself is
            // inactive; Unity gives the clone the prefab's own active state.
            for (int i = 0; i < pairs.Count; i++) pairs[i][1].activeSelf = (i == 0 && src.isAsset) || pairs[i][0].activeSelf;
            foreach (GameObject[] pair in pairs) if (pair[1].IsLive) Activate(pair[1]);
            return (Object)map[original];
        }

        static GameObject cloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject[]> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.activeSelf = false;
            go.tag = src.tag;
            pairs.Add(new GameObject[] { src, go });
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.owner = go;
                go.components.Add(d);
                map[c] = d;
            }
            foreach (Transform child in src.transform.Children()) cloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        /// <summary>Copies what the engine would serialize: public and [SerializeField] fields of
        /// scripts, and the state of the engine's own components.</summary>
        static void copyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, copyValue(f.GetValue(src), map));
                }
            }
        }

        static object copyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            Array a = v as Array;
            if (a != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(copyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(copyValue(e, map));
                return list;
            }
            if (t.IsSerializable && !(v is Delegate) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized) f.SetValue(copy, copyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.inFixedUpdate ? fixedDeltaTime : Engine.deltaTime; } }
        public static float fixedDeltaTime { get { return Host.FrameTime; } }
        public static float time { get { return (float)Engine.time; } }
        public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadTime); } }
        public static int frameCount { get { return Engine.frameCount; } }
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
    }

    public enum KeyCode
    {
        None, Space, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; public Vector2 position; }

    /// <summary>Keys and the mouse as the host set them for this frame; there are no touches.</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key) && !Engine.lastKeys.Contains(key); }
        /// <summary>
        /// Only button 0 exists here: the right and middle buttons (1 and 2) always read as not
        /// held.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Engine.mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseHeld && !Engine.lastMouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !Engine.mouseHeld && Engine.lastMouseHeld; }
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1024 by 768 here, so Camera's mappings and GUI.Button work in those
        /// fixed pixel numbers rather than a real window's size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }
        /// <summary>Takes effect at the next frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        /// <summary>Nothing opens here: it names what it was asked to open.</summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        /// <summary>Nothing plays here: it names the movie it was asked to play.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Console.WriteLine("PlayFullScreenMovie " + path);
            return true;
        }
    }

    /// <summary>A store kept for the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static int GetInt(string key) { object v; return store.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static void SetInt(string key, int value) { store[key] = value; }
        public static string GetString(string key) { object v; return store.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        public static void SetString(string key, string value) { store[key] = value; }
        public static void DeleteAll() { store.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>Editor drawing: nothing is drawn here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        /// <summary>A component type asks for that component of the registered object.</summary>
        public static Object Load(string path, Type type)
        {
            Object found;
            if (!Engine.resources.TryGetValue(path, out found)) return null;
            if (found is GameObject && typeof(Component).IsAssignableFrom(type)) found = ((GameObject)found).GetComponent(type);
            return type.IsInstanceOfType(found) ? found : null;
        }
    }

    public static class GUI
    {
        /// <summary>True in the frame the mouse is released inside the rect (GUI space: y down).</summary>
        public static bool Button(Rect position, string text)
        {
            // Only the release is checked, so a press that began elsewhere and ends inside the
            // rect still counts; Unity's button needs the press to start on it too.
            Vector2 p = new Vector2(Engine.mousePosition.x, Screen.height - Engine.mousePosition.y);
            return Input.GetMouseButtonUp(0) && position.Contains(p);
        }
    }

    /// <summary>Editor drawing: what was drawn is kept, for the host to read.</summary>
    public static class Gizmos
    {
        internal static readonly List<string> drawn = new List<string>();
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { drawn.Add("cube " + center + " " + size + " " + color); }
        public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add("sphere " + center + " " + radius + " " + color); }
    }
}
