// Stand-in for Unity's player loop, written for this project; not Unity's source. The host program
// registers scenes (built in code), calls Boot, then Frame for each 1/60 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal bool done;
    }
    /// <summary>A yield value a coroutine waits on until it is done (AsyncOperation, WWW).</summary>
    internal interface IPending { bool Pending { get; } }
    public class AsyncOperation : YieldInstruction, IPending
    {
        bool IPending.Pending { get { return !done; } }
        internal bool done;
        internal float progressValue;
        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        /// <summary>
        /// Setting it false doesn't hold the load here; in Unity the load waits at progress 0.9
        /// until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>The host's handle on the player loop: scenes, frames, errors.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int, Type), MethodInfo> methodCache = new Dictionary<(Type, string, int, Type), MethodInfo>();
        static List<Component> deferred;
        static string pendingScene;
        static AsyncOperation pendingAsync;
        static int asyncFrames;
        static float fixedAccumulator;

        /// <summary>Called after each physics step (FixedUpdate).</summary>
        public static event Action FixedStep;
        /// <summary>Called at the start of each frame, before Update (device messages, web replies).</summary>
        public static event Action StartFrame;
        /// <summary>Called after LateUpdate each frame (IMGUI, tweens).</summary>
        public static event Action LateFrame;
        /// <summary>Called at the end of each frame (device messages).</summary>
        public static event Action EndOfFrame;
        /// <summary>Called when the host resets the engine, so stand-ins can drop their state.</summary>
        public static event Action OnReset;

        class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Destroys every object and clears the loop, time, input and registered scenes.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) go.destroyed = true;
            foreach (var b in behaviours) b.destroyed = true;
            objects.Clear(); behaviours.Clear(); scenes.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear();
            deferred = null; pendingScene = null; pendingAsync = null; fixedAccumulator = 0;
            Time.ResetClock(); Input.Clear(); Application.ResetLevel();
            OnReset?.Invoke();
        }

        /// <summary>Loads the scene at build index 0, as the player does at start.</summary>
        public static void Boot() { LoadNow(scenes[0].Key); }

        public static void Frame()
        {
            Time.BeginFrame(FrameTime);
            Guard(() => StartFrame?.Invoke());
            RunStarts();
            fixedAccumulator += FrameTime * Time.timeScale;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixed();
                RunStarts();
                Broadcast("FixedUpdate");
                Guard(() => FixedStep?.Invoke());
                StepCoroutines(c => c.waitFor is WaitForFixedUpdate);
                Time.EndFixed();
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            StepCoroutines(c => !(c.waitFor is WaitForFixedUpdate || c.waitFor is WaitForEndOfFrame));
            Broadcast("LateUpdate");
            Guard(() => LateFrame?.Invoke());
            StepCoroutines(c => c.waitFor is WaitForEndOfFrame);
            RunDestroys();
            Guard(() => EndOfFrame?.Invoke());
            RunSceneLoads();
            Time.EndFrame();
        }

        public static void Run(float seconds) { int n = (int)Math.Round(seconds / FrameTime); for (int i = 0; i < n; i++) Frame(); }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }
        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Console.WriteLine("Exception: " + e);
        }

        // ---- registration and lifecycle ----
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> AllGameObjects() { return objects.Where(g => g.InScene).ToList(); }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (deferred != null || !c.gameObject.InScene) { deferred?.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Activate(mb);
        }

        /// <summary>Marks a GameObject as an asset (a prefab): it takes no messages until instantiated.</summary>
        public static GameObject Prefab(GameObject go) { go.isAsset = true; go.transform.SetParent(null, false); return go; }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
            if (mb.enabledValue && !mb.onEnableCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable", null, false);
            }
        }
        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable", null, false);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!go.InScene || deferred != null) return;
            var list = new List<MonoBehaviour>();
            CollectBehaviours(go.transform, list);
            foreach (var mb in list)
            {
                if (active) Activate(mb);
                else { Deactivate(mb); StopCoroutines(mb, c => true); }
            }
        }
        static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
        {
            list.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
            foreach (var c in t.children) CollectBehaviours(c, list);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.gameObject.InScene || !mb.awoken) return;
            if (mb.enabledValue && mb.gameObject.activeInHierarchy) Activate(mb);
            else Deactivate(mb);
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabledValue && mb.gameObject.activeInHierarchy && mb.gameObject.InScene; }

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToList())
                if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start", null, false); }
        }

        /// <summary>Sends a message to every live behaviour, in creation order.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.started && Live(mb)) Call(mb, message, arg, false);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args, Type argType = null)
        {
            var key = (type, name, args, argType);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length == args)
                    .OrderBy(x => argType != null && !x.GetParameters()[0].ParameterType.IsAssignableFrom(argType)).FirstOrDefault();
            if (m == null && args == 1) m = FindMethod(type, name, 0);
            methodCache[key] = m;
            return m;
        }

        /// <summary>Calls a message on one behaviour; true when it has such a method.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            var m = FindMethod(mb.GetType(), name, withArg || arg != null ? 1 : 0, arg?.GetType());
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(mb, ps.Length == 1 ? new[] { arg } : null);
                // Any message that returns an enumerator starts a coroutine here, Update included;
                // Unity reports an error for a coroutine Update.
                if (r is IEnumerator e) StartCoroutine(mb, e, name);
            }
            catch (Exception e) { Report(e); }
            return true;
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == typeof(GameObject)) return AllGameObjects().Where(g => g.activeInHierarchy).Cast<Object>().ToList();
            return AllGameObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>().ToList();
        }

        internal static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in objects.ToList())
            {
                if (!go.InScene || !go.activeInHierarchy || go.name != parts[0]) continue;
                if (rootOnly && go.transform.parent != null) continue;
                var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // ---- destroying ----
        internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        static void RunDestroys()
        {
            var due = destroyQueue.Where(d => d.Value <= Time.time).ToList();
            foreach (var d in due) destroyQueue.Remove(d);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c);
                go.transform.destroyed = true;
                go.destroyed = true;
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Deactivate(mb);
                    if (mb.awoken) Call(mb, "OnDestroy", null, false);
                    StopCoroutines(mb, x => true);
                    invokes.RemoveAll(i => i.target == mb);
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- scenes ----
        internal static void RequestLoad(string name) { pendingScene = name; }
        internal static AsyncOperation RequestLoadAsync(string name)
        {
            pendingAsync = new AsyncOperation();
            pendingScene = name;
            asyncFrames = 0;
            return pendingAsync;
        }
        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
        internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }

        static void RunSceneLoads()
        {
            if (pendingScene == null) return;
            if (pendingAsync != null && asyncFrames++ < 2) { pendingAsync.progressValue = 0.45f * asyncFrames; return; }
            var name = pendingScene; var op = pendingAsync;
            pendingScene = null; pendingAsync = null;
            LoadNow(name);
            if (op != null) { op.progressValue = 1f; op.done = true; }
        }

        static void LoadNow(string name)
        {
            int index = SceneIndex(name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (var go in objects.ToList())
                if (go.transform.parent == null && !go.dontDestroy && !go.destroyed)
                {
                    if (go.isAsset) objects.Remove(go); else DestroyNow(go);
                }
            destroyQueue.RemoveAll(d => d.Key.destroyed);
            Application.SetLevel(index, name);
            deferred = new List<Component>();
            try { scenes[index].Value(); }
            catch (Exception e) { Report(e); }
            var added = deferred; deferred = null;
            AwakeAll(added);
        }

        static void AwakeAll(List<Component> added)
        {
            foreach (var c in added)
                if (c is MonoBehaviour mb && mb.gameObject.InScene && mb.gameObject.activeInHierarchy) Activate(mb);
        }

        /// <summary>Builds objects without waking them, then wakes those in the scene (as a scene or prefab loads).</summary>
        public static void Deferred(Action build)
        {
            if (deferred != null) { build(); return; }
            deferred = new List<Component>();
            try { build(); }
            finally { var added = deferred; deferred = null; AwakeAll(added); }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Any(i => i.target == mb && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.time).ToList())
            {
                if (!invokes.Contains(inv) || inv.time > Time.time) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.time += inv.repeat; else invokes.Remove(inv);
                if (!Call(inv.target, inv.method, null, false))
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            // The owner's active state isn't checked; Unity logs an error and starts nothing when
            // the GameObject is inactive.
            var c = new Coroutine { owner = mb, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == mb && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void StepCoroutines(Func<Coroutine, bool> phase)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !phase(c)) continue;
                if (c.waitFor is WaitForSeconds && Time.time < c.resumeAt) continue;
                if (c.waitFor is IPending p && p.Pending) continue;
                if (c.waitFor is Coroutine inner && !inner.done) continue;
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); more = false; c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }
    }
}
