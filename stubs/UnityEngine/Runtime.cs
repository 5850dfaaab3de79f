// Stand-in for Unity's player loop: object registry, life-cycle messages, coroutines, Invoke, Destroy, Time and the EngineHost that steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the stand-in engine: the Unity player's part, called by player/, tests and plug-in stand-ins.</summary>
    public static class EngineHost
    {
        /// <summary>Seconds of (unscaled) time per frame.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Invoked once a frame before the scripts' Update (for plug-in stand-ins).</summary>
        public static event Action FrameUpdate;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>The src/Assets folder (UNITY_ASSETS_PATH, else found by walking up to a folder holding src/Assets).</summary>
        public static string AssetsPath { get { return s_AssetsPath ?? (s_AssetsPath = FindAssets()); } set { s_AssetsPath = value; } }
        static string s_AssetsPath;

        /// <summary>Destroys everything and clears time, scenes, caches and input (for tests).</summary>
        public static void Reset()
        {
            Runtime.Reset();
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            QuitRequested = false;
        }
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Runtime.Frame(); }
        /// <summary>Runs as many frames as make the given seconds of unscaled time.</summary>
        public static void RunSeconds(float seconds) => Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4)));
        /// <summary>Loads scene 0 of the build list (src/Assets/Scenes/BuildSettings.txt).</summary>
        public static void LoadFirstScene() => SceneManagement.SceneManager.LoadScene(0);
        public static void SendApplicationPause(bool paused) => Runtime.Broadcast("OnApplicationPause", paused);
        public static void SendApplicationFocus(bool focus) => Runtime.Broadcast("OnApplicationFocus", focus);
        public static void SendApplicationQuit() => Runtime.Broadcast("OnApplicationQuit", null);

        // Input for the coming frames (see Input).
        public static void SetMousePosition(Vector3 position) => Input.s_MousePosition = position;
        public static void SetMouseButton(int button, bool down) => Input.Set("mouse" + button, down);
        public static void SetKey(KeyCode key, bool down) => Input.Set(key.ToString(), down);
        public static void SetButton(string buttonName, bool down) => Input.Set("button:" + buttonName, down);
        /// <summary>Touches seen during the next frame only.</summary>
        public static void SetTouches(params Touch[] touches) => Input.s_Touches = touches ?? new Touch[0];

        internal static void RaiseFrameUpdate()
        {
            if (FrameUpdate == null) return;
            foreach (Action a in FrameUpdate.GetInvocationList())
                try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static string FindAssets()
        {
            string env = Environment.GetEnvironmentVariable("UNITY_ASSETS_PATH");
            if (!string.IsNullOrEmpty(env)) return env;
            string built = typeof(EngineHost).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "SourceDir")?.Value;
            foreach (string start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory, built ?? "/" })
                for (var d = new System.IO.DirectoryInfo(start); d != null; d = d.Parent)
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(d.FullName, "src", "Assets")))
                        return System.IO.Path.Combine(d.FullName, "src", "Assets");
            return System.IO.Path.Combine(Environment.CurrentDirectory, "Assets");
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// Grows by the fixed frame time each frame rather than by wall-clock time as in Unity, so
        /// after n frames it is n times EngineHost.FrameTime.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Reset()
        {
            time = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
            unscaledDeltaTime = EngineHost.FrameTime;
            deltaTime = EngineHost.FrameTime;
        }
        internal static void Advance()
        {
            unscaledDeltaTime = EngineHost.FrameTime;
            // Every frame lasts exactly EngineHost.FrameTime here, times timeScale (1/30 s at
            // scale 1). Unity measures each frame and caps deltaTime at maximumDeltaTime.
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
            frameCount++;
        }
        static Time() { Reset(); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>
    /// Does less than Unity's AsyncOperation: there is no allowSceneActivation, priority or
    /// completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public bool isDone => m_Done;
        /// <summary>
        /// Reads a fixed 0.9 until the operation completes and 1 after, instead of the real load
        /// progress Unity reports.
        /// </summary>
        public float progress => m_Done ? 1f : 0.9f;
        internal void Complete() => m_Done = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Coroutine m_Waiter;
        // what the coroutine waits for
        internal int m_ResumeFrame;
        internal float m_ResumeTime = -1;
        internal bool m_EndOfFrame;
        internal Coroutine m_Child;
        internal Func<bool> m_Poll;
    }

    /// <summary>The engine's internals.</summary>
    internal static class Runtime
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<(Object obj, float at)> s_TimedDestroy = new List<(Object, float)>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static readonly List<Action> s_EndOfFrame = new List<Action>();
        [ThreadStatic] internal static int s_Building;    // prefabs are built on the thread that loads them; objects made meanwhile on other threads are live
        internal static bool s_InFrame;
        static readonly Dictionary<(Type, string, int, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, int, Type), MethodInfo>();

        class InvokeEntry { public MonoBehaviour Owner; public string Name; public float At; public float Repeat; }

        internal static void Reset()
        {
            // everything goes as when the player quits: OnDisable, then OnDestroy; the newest objects first
            foreach (GameObject g in LiveObjects().Reverse()) if (g.m_Transform.m_Parent == null) DestroyNow(g);
            // at once for net threads: an object they make is either gone with the rest or wholly in the new lists
            lock (s_Objects)
            {
                foreach (GameObject g in s_Objects) { g.m_Destroyed = true; foreach (Component c in g.m_Components.ToArray()) c.m_Destroyed = true; }
                s_Objects.Clear(); lock (s_Behaviours) s_Behaviours.Clear();
            }
            s_Coroutines.Clear(); s_PendingDestroy.Clear(); s_TimedDestroy.Clear();
            s_Invokes.Clear(); s_EndOfFrame.Clear(); s_Building = 0; s_InFrame = false;
        }

        // ---------- registry ----------
        internal static void Register(GameObject go)
        {
            if (s_Building > 0) go.m_Asset = true;
            else lock (s_Objects) s_Objects.Add(go);
        }
        internal static IEnumerable<GameObject> LiveObjects() => Snapshot(s_Objects).Where(g => !g.m_Destroyed).ToList();
        // net threads (the game's http answers) may add objects while a frame runs: the lists are read as snapshots
        static List<T> Snapshot<T>(List<T> list) { lock (list) return list.ToList(); }
        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform c in root.m_Transform.m_Children.ToList())
                foreach (GameObject g in Tree(c.m_GameObject)) yield return g;
        }
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject g in LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.m_Components.ToList())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static GameObject Find(string name)
        {
            if (!name.Contains("/")) return LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            bool absolute = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                Transform t = g.m_Transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.m_Parent; i--; }
                if (i < 0 && (!absolute || t == null)) return g;
            }
            return null;
        }
        internal static IEnumerable<Component> InChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (Component c in go.m_Components.ToList()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (Transform ch in go.m_Transform.m_Children.ToList())
                foreach (Component c in InChildren(ch.m_GameObject, type, includeInactive)) yield return c;
        }
        internal static IEnumerable<Component> InParents(GameObject go, Type type, bool includeInactive)
        {
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components.ToList()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        static bool Live(GameObject go) => go != null && !go.m_Destroyed && !go.m_Asset;

        // ---------- messages ----------
        // with an argument, the one-parameter overload that accepts its type, as Unity picks it
        internal static MethodInfo FindMethod(Type type, string name, int argCount, Type argType = null)
        {
            var key = (type, name, argCount, argType);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToList();
                if (ms.Count == 0) continue;
                found = ms.FirstOrDefault(m => m.GetParameters().Length == argCount && (argType == null || m.GetParameters()[0].ParameterType.IsAssignableFrom(argType)))
                    ?? ms.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? ms[0];
                break;
            }
            return s_Methods[key] = found;
        }
        /// <summary>Calls a message method by name; returns (found, result). Exceptions are logged like Unity does.</summary>
        internal static (bool, object) Call(object target, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, hasArg ? 1 : 0, hasArg ? arg?.GetType() : null);
            if (m == null) return (false, null);
            object[] args = null;
            var ps = m.GetParameters();
            if (ps.Length == 1)
            {
                object a = hasArg ? arg : null;
                if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
                args = new[] { a };
            }
            try { return (true, m.Invoke(target, args)); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return (true, null);
        }
        internal static void Message(Component c, string name)
        {
            object r = Call(c, name, null, false).Item2;
            if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
        }
        internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool any = false;
            if (go != null && !go.m_Destroyed && go.activeInHierarchy)
                foreach (Component c in go.m_Components.ToList())
                {
                    if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                    var (found, r) = Call(c, name, value, hasValue);
                    if (found && r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e, null);
                    any |= found;
                }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }
        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour b in Snapshot(s_Behaviours))
                if (!b.m_Destroyed && Live(b.m_GameObject) && b.m_GameObject.activeInHierarchy) Call(b, name, arg, arg != null);
        }

        // ---------- components and activation ----------
        internal static Component AddComponent(GameObject go, Type type, bool awake)
        {
            if (type == typeof(Transform)) return go.m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0, awake);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            Serializer.ApplyDefaults(c, false);
            if (awake && Live(go))
            {
                if (c is MonoBehaviour mb) lock (s_Behaviours) s_Behaviours.Add(mb);
                if (go.activeInHierarchy) Activate(c);
            }
            return c;
        }
        static void Activate(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour) Message(c, "Awake");
            }
            if (c is Behaviour b && b.m_Enabled && !b.m_EnableCalled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                if (c is MonoBehaviour) Message(c, "OnEnable");
            }
        }
        static void Deactivate(Component c, bool stopCoroutines)
        {
            if (c is Behaviour b && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                if (c is MonoBehaviour) Message(c, "OnDisable");
            }
            if (stopCoroutines && c is MonoBehaviour mb) StopCoroutines(mb, x => true);
        }
        static void ActivateTree(GameObject go)
        {
            if (go.m_Destroyed || !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components.ToList())
            {
                if (!go.activeInHierarchy) return;
                Activate(c);
            }
            foreach (Transform ch in go.m_Transform.m_Children.ToList()) ActivateTree(ch.m_GameObject);
        }
        static void DeactivateTree(GameObject go, bool root)
        {
            if (go.m_Destroyed || (!root && !go.m_ActiveSelf)) return;
            foreach (Component c in go.m_Components.ToList()) Deactivate(c, true);
            foreach (Transform ch in go.m_Transform.m_Children.ToList()) DeactivateTree(ch.m_GameObject, false);
        }
        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            ActiveChanged(go, was);
        }
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!Live(go)) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) ActivateTree(go);
            else if (!now && wasActive) DeactivateTree(go, true);
        }
        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value) return;
            b.m_Enabled = value;
            if (!Live(b.m_GameObject) || !b.m_GameObject.activeInHierarchy || b.m_Destroyed) return;
            if (value) Activate(b);
            else Deactivate(b, false);
        }
        /// <summary>Makes objects built by the loader or Instantiate live: registers them, then Awake/OnEnable in file order.</summary>
        internal static int s_Waking;
        internal static void GoLive(IList<GameObject> roots)
        {
            s_Waking++;
            try { WakeUp(roots); }
            finally { s_Waking--; }
        }
        static void WakeUp(IList<GameObject> roots)
        {
            foreach (GameObject root in roots)
                foreach (GameObject g in Tree(root))
                {
                    g.m_Asset = false;
                    lock (s_Objects) s_Objects.Add(g);
                    foreach (Component c in g.m_Components) if (c is MonoBehaviour mb) lock (s_Behaviours) s_Behaviours.Add(mb);
                }
            foreach (GameObject root in roots)
                if (root.activeInHierarchy) ActivateTree(root);
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 p, Quaternion r)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                Object o = Serializer.ShallowClone(original);
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            s_Building++;
            try { copy = CopyTree(src, map); }
            finally { s_Building--; }
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) Serializer.CopyFields(sc, (Component)kv.Value, map);
            copy.name = src.name + "(Clone)";
            if (pose.HasValue) { copy.m_Transform.localPosition = pose.Value.p; copy.m_Transform.localRotation = pose.Value.r; }
            if (parent != null) copy.m_Transform.SetParent(parent, worldStays);
            GoLive(new[] { copy });
            return original is GameObject ? copy : map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            dst.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.m_Transform, dt = dst.m_Transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            map[src] = dst; map[st] = dt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var dc = (Component)Activator.CreateInstance(c.GetType(), true);
                dc.m_GameObject = dst;
                dst.m_Components.Add(dc);
                if (c is Behaviour b) ((Behaviour)dc).m_Enabled = b.m_Enabled;
                map[c] = dc;
            }
            foreach (Transform ch in st.m_Children)
            {
                if (ch.m_GameObject.m_Destroyed) continue;
                GameObject cc = CopyTree(ch.m_GameObject, map);
                cc.m_Transform.m_Parent = dt;
                dt.m_Children.Add(cc.m_Transform);
            }
            return dst;
        }

        // ---------- Destroy ----------
        static bool IsAsset(Object obj) => (obj as GameObject ?? (obj as Component)?.m_GameObject)?.m_Asset == true && s_Building == 0;
        internal static void Destroy(Object obj, float t)
        {
            if (!Object.IsAlive(obj)) return;
            if (IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (t > 0) s_TimedDestroy.Add((obj, Time.time + t));
            else if (!s_PendingDestroy.Any(x => ReferenceEquals(x, obj))) s_PendingDestroy.Add(obj);
        }
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (obj is GameObject go)
            {
                if (Live(go) && go.activeInHierarchy) DeactivateTree(go, true);
                foreach (GameObject g in Tree(go).ToList())
                    foreach (Component c in g.m_Components.ToList()) DestroyComponent(c, false);
                foreach (GameObject g in Tree(go).ToList()) g.m_Destroyed = true;
                go.m_Transform.m_Parent?.m_Children.RemoveAll(t => ReferenceEquals(t, go.m_Transform));
                lock (s_Objects) s_Objects.RemoveAll(g => g.m_Destroyed);
            }
            else if (obj is Transform tr) DestroyNow(tr.m_GameObject);
            else if (obj is Component comp)
            {
                if (Live(comp.m_GameObject) && comp.m_GameObject.activeInHierarchy) Deactivate(comp, true);
                DestroyComponent(comp, true);
            }
            else obj.m_Destroyed = true;
        }
        static void DestroyComponent(Component c, bool remove)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                if (c.m_Awoken && Live(c.m_GameObject)) Message(c, "OnDestroy");
            }
            c.m_Destroyed = true;
            if (remove) c.m_GameObject.m_Components.RemoveAll(x => ReferenceEquals(x, c));
        }
        static void ProcessDestroys()
        {
            for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
                if (s_TimedDestroy[i].at <= Time.time) { Destroy(s_TimedDestroy[i].obj, 0); s_TimedDestroy.RemoveAt(i); }
            while (s_PendingDestroy.Count > 0)
            {
                var list = s_PendingDestroy.ToList();
                s_PendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            lock (s_Behaviours) s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }
        /// <summary>Scene change: every root object not marked DontDestroyOnLoad goes.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject g in LiveObjects())
                if (g.m_Transform.m_Parent == null && !g.m_DontDestroy) DestroyNow(g);
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !Live(owner.m_GameObject) || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Poll = null; co.m_Child = null; co.m_EndOfFrame = false; co.m_ResumeTime = -1;
            object y;
            try
            {
                if (!co.m_Routine.MoveNext()) { Finish(co); return; }
                y = co.m_Routine.Current;
            }
            catch (Exception e) { Debug.LogException(e); Finish(co); return; }
            if (co.m_Done) return;
            switch (y)
            {
                case WaitForSeconds w: co.m_ResumeTime = Time.time + w.m_Seconds; co.m_ResumeFrame = Time.frameCount + 1; break;
                case WaitForEndOfFrame _: co.m_EndOfFrame = true; break;
                case Coroutine child when !child.m_Done: co.m_Child = child; child.m_Waiter = co; break;
                case AsyncOperation op: co.m_Poll = () => op.isDone; break;
                case CustomYieldInstruction ci: co.m_Poll = () => !ci.keepWaiting; break;
                case IEnumerator nested:
                    Coroutine c2 = StartCoroutine(co.m_Owner, nested, null);
                    if (c2 != null && !c2.m_Done) { co.m_Child = c2; c2.m_Waiter = co; }
                    else co.m_ResumeFrame = Time.frameCount + 1;
                    break;
                default: co.m_ResumeFrame = Time.frameCount + 1; break;
            }
        }
        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
            Coroutine w = co.m_Waiter;
            co.m_Waiter = null;
            if (w != null && !w.m_Done && w.m_Child == co) Advance(w);
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == (object)owner && match(c)).ToList())
            {
                co.m_Done = true;
                s_Coroutines.Remove(co);
                if (co.m_Waiter != null && !co.m_Waiter.m_Done) { co.m_Waiter.m_Child = null; co.m_Waiter.m_ResumeFrame = Time.frameCount + 1; }
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToList())
            {
                if (co.m_Done || co.m_EndOfFrame != endOfFrame) continue;
                if (co.m_Child != null) continue;
                if (co.m_Poll != null) { if (!co.m_Poll()) continue; }
                else if (!endOfFrame && (Time.frameCount < co.m_ResumeFrame || (co.m_ResumeTime >= 0 && Time.time < co.m_ResumeTime))) continue;
                Advance(co);
            }
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            if (FindMethod(owner.GetType(), name, 0) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
            s_Invokes.Add(new InvokeEntry { Owner = owner, Name = name, At = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name) => s_Invokes.RemoveAll(i => i.Owner == (object)owner && (name == null || i.Name == name));
        internal static bool IsInvoking(MonoBehaviour owner, string name) => s_Invokes.Any(i => i.Owner == (object)owner && (name == null || i.Name == name));
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.OrderBy(i => i.At).ToList())
            {
                if (!s_Invokes.Contains(e) || e.At > Time.time) continue;
                if (e.Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.Repeat > 0) e.At += e.Repeat; else s_Invokes.Remove(e);
                Call(e.Owner, e.Name, null, false);
            }
        }

        // ---------- the frame ----------
        internal static void Frame()
        {
            s_InFrame = true;
            try
            {
                Time.Advance();
                EngineHost.RaiseFrameUpdate();
                for (int pass = 0; pass < 10; pass++)
                {
                    bool any = false;
                    foreach (MonoBehaviour b in Snapshot(s_Behaviours))
                        if (!b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) { b.m_Started = true; any = true; Message(b, "Start"); }
                    if (!any) break;
                }
                // Only Update and LateUpdate are sent each frame. This stub has no FixedUpdate,
                // physics step, rendering or OnGUI pass, which Unity's player loop runs.
                Each("Update");
                RunInvokes();
                RunCoroutines(false);
                Each("LateUpdate");
                // End-of-frame coroutines resume right after LateUpdate here. In Unity they resume
                // after the frame is rendered.
                RunCoroutines(true);
                ProcessDestroys();
                while (s_EndOfFrame.Count > 0)
                {
                    var acts = s_EndOfFrame.ToList();
                    s_EndOfFrame.Clear();
                    foreach (Action a in acts)
                        try { a(); } catch (Exception e) { Debug.LogException(e); }
                    ProcessDestroys();
                }
                Input.EndFrame();
            }
            finally { s_InFrame = false; }
        }
        static void Each(string message)
        {
            foreach (MonoBehaviour b in Snapshot(s_Behaviours))
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled && FindMethod(b.GetType(), message, 0) != null) Message(b, message);
        }
    }
}
