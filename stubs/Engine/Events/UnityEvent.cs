// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): lists of listeners called in order, and the
// Inspector's wiring of an event (UnityEditor.Events.UnityEventTools, used by the stand-in player's scene table).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // [Serializable] as in Unity: the serializer makes one for every such field of a script.
    [Serializable]
    public abstract class UnityEventBase
    {
        // Calls wired as in the Inspector: a method of an object. Instantiate's copy of the event keeps them, with the
        // target re-pointed into the copy (the fields of this [Serializable] class are copied like serialized data).
        [Serializable] internal sealed class PersistentCall { public Object target; public MethodInfo method; }
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        // Listeners added from code: private to this base class, so Instantiate's copy starts without them, as in Unity.
        readonly List<Delegate> calls = new List<Delegate>();

        internal void Add(Delegate call) => calls.Add(call);

        internal void AddPersistent(Delegate call)
        {
            if (!(call.Target is Object target)) throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object");
            persistent.Add(new PersistentCall { target = target, method = call.Method });
        }

        // As in Unity: the wired calls first (not on a destroyed object), then the others; a listener added during a
        // call is first called at the next Invoke.
        internal Delegate[] Calls(Type type) =>
            persistent.Where(p => p.target).Select(p => Delegate.CreateDelegate(type, p.target, p.method)).Concat(calls).ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction call in Calls(typeof(UnityAction))) call(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Calls(typeof(UnityAction<T0>))) call(arg0); }
    }
}

namespace UnityEditor.Events
{
    // What the Inspector does when a method of an object is picked for an event (e.g. a prefab's Button calling its
    // own script): for the stand-in player's scene table.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddPersistent(call);
    }
}
