// Stand-in for Unity's UnityEngine.Events (plain, no engine): UnityAction delegates and UnityEvent with runtime and persistent (prefab-wired) listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> calls = new List<Delegate>();
        // Persistent calls (Unity's inspector wiring): a method name sent to a target object; kept by Instantiate.
        internal List<(Object target, string method)> persistent = new List<(Object, string)>();

        internal void AddPersistent(Object target, string method) { persistent.Add((target, method)); }
        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in persistent) copy.persistent.Add((remap(p.target), p.method));
            return copy;
        }
        protected void AddCall(Delegate d) { if (d != null) calls.Add(d); }
        protected void RemoveCall(Delegate d) { calls.Remove(d); }
        protected void InvokeAll(object[] args, Action<Delegate> invoke)
        {
            foreach (var p in persistent.ToArray())
            {
                if (p.target == null) continue;
                GameObject go = p.target as GameObject ?? (p.target as Component)?.gameObject;
                // Persistent calls here go through SendMessage to every component of the target's
                // GameObject, carrying the event's first argument; Unity instead calls the stored
                // method on the target object itself with its serialized argument.
                if (go != null) go.SendMessage(p.method, args.Length > 0 ? args[0] : null);
            }
            foreach (Delegate d in calls.ToArray()) invoke(d);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { InvokeAll(new object[0], d => ((UnityAction)d)()); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0)); }
    }
}
