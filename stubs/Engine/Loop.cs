// Stand-in for Unity's player loop: life cycle, frame order, coroutines, Invoke, Destroy at the end of the frame,
// scene loads and Instantiate's deep copy. Not Unity: plain code driven by the stand-in player (Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    // What the stand-in player (and tests) drive: frames, keys, scene building, output.
    public static class Host
    {
        public static TextWriter Out { get; set; } = Console.Out;
        // Set by the player: true if the scene table knows the name; Build makes the scene's objects.
        public static Func<string, bool> SceneKnown = n => false;
        public static Action<string> BuildScene = n => { };
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Objects => Loop.Scene;

        // One frame: Start, FixedUpdate + physics, Update, coroutines, Invoke, LateUpdate, OnGUI, end of frame.
        public static void Frame() => Loop.Frame();
        // Until that much game time has passed (time scale included); while the game is paused, the frames of it at scale 1.
        public static void Run(float seconds)
        {
            double end = Loop.time + seconds; int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
            while (!QuitRequested && Loop.time < end - 1e-6 && (Time.timeScale > 0 || frames-- > 0)) Loop.Frame();
        }
        // Keys pressed together for the next frame (e.g. LeftShift and Tab).
        public static void Press(params KeyCode[] keys) => Input.Press(keys);
        // A click on the IMGUI button of that label: GUI.Button answers true for it during one frame. False if none was drawn.
        public static bool ClickGui(string label)
        {
            GUI.pressed = label; GUI.taken = false;
            try { Loop.Frame(); } finally { GUI.pressed = null; }
            return GUI.taken;
        }

        // Builds a scene as Unity loads one: objects are made with no message sent, then Awake/OnEnable run.
        public static void Load(string scene, Action build)
        {
            Loop.Loading = true;
            try { build(); } finally { Loop.Loading = false; }
            SceneManager.active = scene;
            foreach (var g in Loop.Scene.ToList()) if (g.activeInHierarchy) foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Loop.Activate(mb);
            // What Awake destroyed (a second copy of a singleton) is gone before the scene's first frame: it gets no Start.
            foreach (var d in Loop.destroys.Where(d => d.Item2 <= Time.time + 1e-6f).ToList()) { Loop.destroys.Remove(d); Loop.DestroyNow(d.Item1); }
        }
        // A prefab: an object outside the scene, copied by Instantiate; its scripts receive no message.
        public static GameObject NewPrefab(string name) => new GameObject(name, true);
        public static bool IsPrefab(GameObject go) => go.isAsset;

        // Back to an empty world (tests): objects, time, keys, loaded prefs.
        public static void Reset()
        {
            foreach (var g in Loop.Scene.ToList()) g.destroyed = true;
            Loop.Scene.Clear(); Loop.coroutines.Clear(); Loop.invokes.Clear(); Loop.destroys.Clear(); Loop.inflight.Clear();
            Loop.pendingScene = null; Loop.pendingOp = null; SceneManager.active = "";
            Time.time = Time.unscaledTime = 0; Loop.time = Loop.unscaled = Loop.fixedStep = 0; Time.frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            Input.NextFrame(); Input.NextFrame(); Input.NextFrame();
            Physics.Reset(); PlayerPrefs.Unload();
            QuitRequested = false;
        }
        public static SynchronizationContext Context => Loop.context;
    }

    internal static class Loop
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        internal static readonly List<AsyncOperation> inflight = new List<AsyncOperation>();
        internal static readonly FrameContext context = new FrameContext();
        internal static bool Loading;
        internal static string pendingScene;
        internal static AsyncOperation pendingOp;
        static int fixedCount;
        internal class Pending { public MonoBehaviour owner; public string method; public float at; }
        enum Phase { Fixed, Update }

        static List<MonoBehaviour> frame = new List<MonoBehaviour>();
        static void Each(string message, bool needsStart = true)
        {
            foreach (var mb in frame)
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && (mb.started || !needsStart)) Messages.Send(mb, message);
        }
        internal static double time, unscaled, fixedStep;

        internal static void Frame()
        {
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
            Time.frameCount++;
            // Each frame moves both clocks by exactly fixedDeltaTime (scaled for game time), so at
            // time scale 1 a frame holds one FixedUpdate; Unity's clocks follow real elapsed time.
            Time.unscaledTime = (float)(unscaled += Time.fixedDeltaTime);
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale; Time.time = (float)(time += Time.deltaTime);
            Input.NextFrame();
            frame = Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in frame)
                if (!mb.started && mb.awoke && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Messages.Send(mb, "Start"); }
            while (fixedStep + Time.fixedDeltaTime <= time + 1e-6)
            {
                fixedStep += Time.fixedDeltaTime; fixedCount++;
                Time.inFixed = true;
                try { Each("FixedUpdate"); Physics.Step(); RunCoroutines(Phase.Fixed); } finally { Time.inFixed = false; }
            }
            Each("Update");
            RunCoroutines(Phase.Update);
            context.RunPosted();
            foreach (var p in invokes.Where(p => p.at <= Time.time + 1e-6f).ToList())
            {
                invokes.Remove(p);
                if (p.owner) Messages.Send(p.owner, p.method);
            }
            Each("LateUpdate");
            Input.SetGuiEvent();
            // OnGUI is sent once per frame with a single event, a key-down or Repaint; Unity calls
            // it several times a frame, once per event, Layout included.
            Each("OnGUI", false);
            foreach (var d in destroys.Where(d => d.Item2 <= Time.time + 1e-6f).ToList()) { destroys.Remove(d); DestroyNow(d.Item1); }
            if (pendingScene != null) SwitchScene();
            // Unity never holds a frame for a request in flight; here a frame can end with up to
            // 20 ms of real-time waiting.
            WaitForNetwork();
        }

        // Real time is given to requests in flight so their answers come back within a few frames.
        static void WaitForNetwork()
        {
            // isDone publishes a finished request, whose continuation may send the next one: work on copies.
            foreach (var o in inflight.ToList()) if (o.isDone) inflight.Remove(o);
            var until = DateTime.UtcNow.AddMilliseconds(20);
            while (inflight.ToList().Any(o => !o.isDone) && DateTime.UtcNow < until && !context.HasPosted) Thread.Sleep(1);
        }

        static void SwitchScene()
        {
            string name = pendingScene; var op = pendingOp;
            pendingScene = null; pendingOp = null;
            foreach (var g in Scene.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            Host.Out.WriteLine($"scene {name} loaded");
            Host.Load(name, () => Host.BuildScene(name));
            op?.Finish();
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoke) { mb.awoke = true; Messages.Send(mb, "Awake"); if (mb.destroyed || !mb.gameObject.activeInHierarchy) return; }
            if (mb.enabled && !mb.onEnableCalled) { mb.onEnableCalled = true; Messages.Send(mb, "OnEnable"); }
        }
        internal static void Deactivate(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Messages.Send(mb, "OnDisable"); }
        }
        internal static void ActiveChanged(GameObject go)
        {
            if (go.isAsset || Loading) return;
            bool now = go.activeInHierarchy;
            foreach (var t in go.transform.Subtree())
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now && t.gameObject.activeInHierarchy) Activate(mb);
                    else if (!now) { Deactivate(mb); foreach (var c in coroutines) if (c.owner == mb) c.done = true; }
                }
        }
        internal static void MoveToAssets(GameObject go, bool asset)
        {
            foreach (var t in go.transform.Subtree())
            {
                t.gameObject.isAsset = asset;
                if (asset) Scene.Remove(t.gameObject); else if (!Scene.Contains(t.gameObject)) Scene.Add(t.gameObject);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroys.Add(Tuple.Create(obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            // A Transform passed alone is left in place with no message; Unity refuses to destroy
            // a transform and logs an error.
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.Subtree().Reverse())
                {
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Teardown(mb);
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true; Scene.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb) Teardown(mb);
                c.gameObject?.components.Remove(c); c.destroyed = true;
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }
        static void Teardown(MonoBehaviour mb)
        {
            Deactivate(mb);
            if (mb.awoke) Messages.Send(mb, "OnDestroy");
            mb.destroyed = true;
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.gameObject?.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; break; }
                var top = c.stack.Peek(); bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (!more) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y; c.frame = y is WaitForFixedUpdate ? fixedCount : Time.frameCount;
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                if (y is WaitForSecondsRealtime r) c.until = Time.unscaledTime + r.seconds;
                break;
            }
        }
        static bool Ready(Coroutine c, Phase p)
        {
            if (c.wait is WaitForFixedUpdate) return p == Phase.Fixed && fixedCount > c.frame;
            if (p != Phase.Update || Time.frameCount <= c.frame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time + 1e-6f >= c.until;
                case WaitForSecondsRealtime _: return Time.unscaledTime + 1e-6f >= c.until;
                case WaitUntil u: return u.predicate();
                case Coroutine o: return o.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
        static void RunCoroutines(Phase p)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                bool ready;
                try { ready = Ready(c, p); } catch (Exception e) { Debug.LogException(e); c.done = true; continue; }
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    // Continuations of `await` run on the main thread during the frame, as with Unity's synchronization context.
    internal sealed class FrameContext : SynchronizationContext
    {
        readonly Queue<Tuple<SendOrPostCallback, object>> posted = new Queue<Tuple<SendOrPostCallback, object>>();
        public override void Post(SendOrPostCallback d, object state) { lock (posted) posted.Enqueue(Tuple.Create(d, state)); }
        /// <summary>
        /// Runs the callback at once on the calling thread; Unity's context, called from another
        /// thread, queues it for the main thread and waits.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);
        internal bool HasPosted { get { lock (posted) return posted.Count > 0; } }
        internal void RunPosted()
        {
            for (int n = 0; n < 1000; n++)
            {
                Tuple<SendOrPostCallback, object> p;
                lock (posted) { if (posted.Count == 0) return; p = posted.Dequeue(); }
                try { p.Item1(p.Item2); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    // Unity's messages: methods found by name (private or public), called with the arguments they take.
    internal static class Messages
    {
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> cache = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return cache[key] = m;
        }
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return null;
            int n = m.GetParameters().Length;
            if (n != 0 && n != args.Length) return null;
            try { return m.Invoke(mb, n == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        // A message that returns IEnumerator runs as a coroutine (IEnumerator Start, ...).
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            if (Call(mb, name, args) is IEnumerator e) Loop.StartCoroutine(mb, e);
        }
        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Send(mb, name, args);
        }
    }

    // Instantiate: copies a hierarchy, its components and their serialized fields; references inside the copy go to the copy.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Tuple<Vector3, Quaternion> at)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // Such an object is copied field by field with no serialization step, so
            // non-serialized fields keep their values and referenced objects are shared; Unity's
            // copy goes through its serializer.
            if (srcGo == null) { var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
            if (at != null) { root.transform.position = at.Item1; root.transform.rotation = at.Item2; }
            if (parent != null) root.transform.SetParent(parent, false);
            if (parent == null || !parent.gameObject.isAsset)
            {
                Loop.MoveToAssets(root, false);
                if (root.activeInHierarchy && !Loop.Loading)
                    foreach (var t in root.transform.Subtree().ToList())
                        if (t.gameObject.activeInHierarchy) foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Loop.Activate(mb);
            }
            return (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            if (src.transform is RectTransform sr) { go.transform.BecomeRect(); var r = (RectTransform)go.transform; r.sizeDelta = sr.sizeDelta; r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; }
            go.transform.localPosition = src.transform.localPosition; go.transform.localRotation = src.transform.localRotation; go.transform.localScale = src.transform.localScale;
            map[src] = go; map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go; go.components.Add(n); map[c] = n;
            }
            foreach (var child in src.transform.children.ToList())
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }
        static readonly Assembly engine = typeof(Object).Assembly;
        // Engine components: every field of their own (their state); game scripts: the fields Unity serializes.
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == engine || Serialized(f)) f.SetValue(dst, Map(f.GetValue(src), map, 0));
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
        }
        internal static bool Serialized(FieldInfo f)
            => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Storable(f.FieldType);
        // The types Unity's serializer keeps: plain values, assets/objects, [Serializable] classes of the game or engine, arrays and lists of them.
        internal static bool Storable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && t.GetArrayRank() == 1 && Storable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0]))
            || (t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);
        static object Map(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 7) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(Map(e, map, depth + 1));
                return list;
            }
            // A [Serializable] struct is returned whole, so Object references inside it still
            // point into the original hierarchy; Unity re-points such references into the copy.
            if (type.IsValueType || !Storable(type)) return v;
            var n = Activator.CreateInstance(type, true);
            // Every instance field is copied, private ones without SerializeField included; Unity
            // copies only the fields it serializes in such a class.
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(n, Map(f.GetValue(v), map, depth + 1));
            return n;
        }
        sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            internal static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }
    }
}
