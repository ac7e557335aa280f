// Stand-in for UnityEngine.Events (Unity): UnityAction delegates and UnityEvents with run-time listeners and the persistent ones the editor wires.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> m_Calls;
        // Listeners wired in the inspector (UnityEditor.Events.UnityEventTools); Instantiate does not copy them.
        List<Delegate> m_Persistent;

        internal void Add(Delegate call) { (m_Calls ??= new List<Delegate>()).Add(call); }
        internal void AddPersistent(Delegate call) { (m_Persistent ??= new List<Delegate>()).Add(call); }
        internal void Remove(Delegate call) { m_Calls?.RemoveAll(c => c.Equals(call)); }
        // Persistent listeners first, then run-time ones; a copy, so a listener may add or remove listeners while the event runs.
        internal Delegate[] Calls() { return (m_Persistent ?? new List<Delegate>()).Concat(m_Calls ?? new List<Delegate>()).ToArray(); }

        public void RemoveAllListeners() { m_Calls?.Clear(); }
        public int GetPersistentEventCount() { return m_Persistent == null ? 0 : m_Persistent.Count; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction a in Calls()) { a(); } }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls()) { a(arg0); } }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Calls()) { a(arg0, arg1); } }
    }
}
