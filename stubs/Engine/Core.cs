// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour ...).
// Not Unity: only what the game's scripts call, with plain behaviour.
// CONTRACT (skeleton): the UI/TMPro/Events/EventSystems/Networking files build on the members declared here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public static void Destroy(Object obj) { }
        public static void Destroy(Object obj, float t) { }
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => default(T);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => null;
        public void StopCoroutine(Coroutine routine) { }
        public void StopAllCoroutines() { }
        public void Invoke(string methodName, float time) { }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; }
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf;
        public void SetActive(bool value) { activeSelf = value; }
        public T AddComponent<T>() where T : Component, new() => default(T);
        public Component AddComponent(Type componentType) => null;
        public T GetComponent<T>() => default(T);
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent { get; set; }
        public int childCount => 0;
        public Transform GetChild(int index) => null;
        public void SetParent(Transform p) { }
        public void SetParent(Transform p, bool worldPositionStays) { }
        public Transform Find(string n) => null;
        public IEnumerator GetEnumerator() { yield break; }
    }

    public sealed class RectTransform : Transform { }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    // Awaited by coroutines through isDone; UnityWebRequestAsyncOperation and scene loads derive from it.
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected set; }
        public virtual float progress { get; protected set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        protected void OnCompleted() => completed?.Invoke(this);
    }
}
