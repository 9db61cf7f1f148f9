// Part of the stand-in for the Unity engine: UnityEngine.Events (UnityEvent with runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() => listeners.Clear();
        internal void Add(Delegate d) { if (d != null) listeners.Add(d); }
        internal void Remove(Delegate d) { int i = listeners.FindLastIndex(x => x.Equals(d)); if (i >= 0) listeners.RemoveAt(i); }
        // A listener that throws is logged and the others still run, as in Unity.
        internal void Each<T>(Action<T> call) where T : Delegate
        {
            foreach (var d in listeners.ToArray())
                try { call((T)d); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Each<UnityAction>(a => a());
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Each<UnityAction<T0>>(a => a(arg0));
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => Each<UnityAction<T0, T1>>(a => a(arg0, arg1));
    }

    /// <summary>
    /// Unlike Unity, these three- and four-argument events have no AddListener, RemoveListener or
    /// Invoke here.
    /// </summary>
    [Serializable] public abstract class UnityEvent<T0, T1, T2> : UnityEventBase { }
    [Serializable] public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase { }
}
