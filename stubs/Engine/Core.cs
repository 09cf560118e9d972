// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour ...).
// Not Unity: only what the game's scripts call, with plain behaviour. The frame loop that drives it is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    /// <summary>
    /// Only Sphere is defined here, while Unity's PrimitiveType also has Capsule, Cylinder, Cube,
    /// Plane and Quad.
    /// </summary>
    public enum PrimitiveType { Sphere }
    public enum Space { World, Self }

    public class Object
    {
        string _name;
        internal bool destroyed;
        public string name
        {
            get => this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : _name;
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else _name = value; }
        }
        public HideFlags hideFlags { get; set; }
        /// <summary>
        /// IDs here come from RuntimeHelpers.GetHashCode, which two live objects may share; Unity
        /// gives each live object a distinct instance ID.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        // Like Unity: a destroyed object compares equal to null.
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o == null ? destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => GetInstanceID();
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object obj) => Loop.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Loop.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Loop.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, null, Tuple.Create(position, rotation));

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
            => Loop.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && !gameObject.isAsset && !Loop.Loading)
                {
                    if (value) Loop.Activate(mb); else Loop.Deactivate(mb);
                }
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoke, started, onEnableCalled;
        public Coroutine StartCoroutine(IEnumerator routine) => Loop.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        /// <summary>
        /// A method name that no script method matches is skipped in silence when due, whereas
        /// Unity logs an error that the Invoke couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => Loop.invokes.Add(new Loop.Pending { owner = this, method = methodName, at = Time.time + time });
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, isAsset;
        bool _active = true;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool asset)
        {
            this.name = name; isAsset = asset;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!asset) Loop.Scene.Add(this);
        }
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get => _active; private set => _active = value; }
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy; _active = value;
            if (was != activeInHierarchy) Loop.ActiveChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) transform.BecomeRect();
                return transform;
            }
            // UI components live on objects with a RectTransform, as in Unity.
            var ns = componentType.Namespace ?? "";
            if ((ns == "UnityEngine.UI" || ns == "TMPro") && !(transform is RectTransform)) transform.BecomeRect();
            // Unity's AddComponent also adds the types a RequireComponent attribute names and
            // refuses a second DisallowMultipleComponent; this stub checks neither.
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !isAsset && !Loop.Loading) Loop.Activate(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive)
            => transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            // Every ancestor counts here, inactive ones included; Unity's GetComponentInParent
            // without includeInactive returns only components on active objects.
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        // Like Unity: only active objects; "a/b" walks the hierarchy from an object named a.
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            foreach (var g in Loop.Scene)
            {
                if (g.name != parts[0] || (name.StartsWith("/") && g.transform.parent != null)) continue;
                var t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Loop.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // A Unity primitive also gets a MeshFilter holding its mesh; this stub adds only the
            // renderer and the collider.
            go.AddComponent<MeshRenderer>(); go.AddComponent<SphereCollider>();
            return go;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one; Quaternion lr = Quaternion.identity;

        public Transform parent => _parent;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform root => _parent == null ? this : _parent.root;
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 wp = position, wsc = lossyScale; Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (p != null && p.gameObject.isAsset != gameObject.isAsset) Loop.MoveToAssets(gameObject, p.gameObject.isAsset);
            if (worldPositionStays) { position = wp; rotation = wr; var ps = p == null ? Vector3.one : p.lossyScale; ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z)); }
            if (was != gameObject.activeInHierarchy) Loop.ActiveChanged(gameObject);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/')) { t = t.children.FirstOrDefault(c => c.name == part); if (t == null) return null; }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Subtree() { yield return this; foreach (var c in children.ToList()) foreach (var d in c.Subtree()) yield return d; }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        /// <summary>
        /// Setter only, while Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return _parent == null ? v : _parent.TransformPoint(v); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space relativeTo) => position += relativeTo == Space.World ? t : rotation * t;
        public void Rotate(float x, float y, float z) => Rotate(x, y, z, Space.Self);
        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            var q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        // Unity swaps the Transform for a RectTransform when a UI component is added.
        internal void BecomeRect()
        {
            var r = new RectTransform { gameObject = gameObject, _parent = _parent, children = children, lp = lp, lr = lr, ls = ls };
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = r;
            foreach (var c in children) c._parent = r;
            gameObject.components[0] = r; gameObject.transform = r;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Always centred on the origin and sized by sizeDelta alone; Unity's rect also depends on
        /// the pivot and, for anchors that are apart, on the parent's size.
        /// </summary>
        public Rect rect => new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y)); corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height));
            corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height)); corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y));
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitUntil : YieldInstruction { internal readonly Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }

    // Awaited by coroutines through isDone; UnityWebRequestAsyncOperation and scene loads derive from it.
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected set; }
        public virtual float progress { get; protected set; }
        /// <summary>
        /// A handler added after Finish has run is never called here, whereas Unity calls a handler
        /// added to an already finished operation straight away.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Finish() { progress = 1; isDone = true; completed?.Invoke(this); }
    }

    public static class Time
    {
        internal static bool inFixed;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get => inFixed ? fixedDeltaTime : frameDelta; internal set => frameDelta = value; }
        static float frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
