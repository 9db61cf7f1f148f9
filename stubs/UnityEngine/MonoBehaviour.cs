// Part of the stand-in for the Unity engine: MonoBehaviour (messages called by reflection, coroutines) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// MonoBehaviour messages are found by reflection on the script's own class and its bases below
    /// MonoBehaviour, then cached by class, name and argument type; an exception thrown inside a
    /// message is logged rather than passed on. Refresh sends Awake once the object is first
    /// active, then OnEnable or OnDisable on each change. A started coroutine is put in a
    /// Coroutine, added to EngineLoop.coroutines and stepped at once; stopping a coroutine only
    /// marks it done.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Something a coroutine can wait on until it reports done (WWW).
    internal interface IAsyncWait { bool IsDone { get; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int resumeFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        internal override void EnabledChanged() => Refresh();

        // Brings the messages in line with the object's state: Awake once active, OnEnable/OnDisable on each change.
        internal void Refresh()
        {
            if (isDestroyed || owner == null) return;
            if (!awoken && owner.activeInHierarchy)
            {
                awoken = true;
                Send("Awake");
                if (isDestroyed) return;
            }
            bool want = enabled && owner.activeInHierarchy && awoken;
            if (want && !onEnabled) { onEnabled = true; Send("OnEnable"); }
            else if (!want && onEnabled) { onEnabled = false; Send("OnDisable"); }
            if (!owner.activeInHierarchy) StopAllCoroutines();
        }

        static readonly Dictionary<(Type, string, Type), MethodInfo> messageCache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            lock (messageCache)
            {
                if (messageCache.TryGetValue(key, out var found)) return found;
                var args = argType == null ? Type.EmptyTypes : new[] { argType };
                for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                messageCache[key] = found;
                return found;
            }
        }

        internal bool Has(string name) => FindMessage(GetType(), name, null) != null;

        internal object Send(string name, object arg = null, Type argType = null)
        {
            var m = FindMessage(GetType(), name, argType);
            if (m == null) return null;
            try { return m.Invoke(this, argType == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = FindMessage(GetType(), methodName, null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            IEnumerator routine;
            try { routine = m.Invoke(this, null) as IEnumerator; }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            return Begin(routine, methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (isDestroyed || owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, methodName = methodName };
            co.stack.Push(routine);
            EngineLoop.coroutines.Add(co);
            EngineLoop.Step(co);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in EngineLoop.coroutines) if (co.owner == this && co.methodName == methodName) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in EngineLoop.coroutines) if ((object)co.owner == this) co.done = true;
        }
    }
}
