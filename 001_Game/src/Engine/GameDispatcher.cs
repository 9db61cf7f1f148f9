/*
 * The string-keyed event bus of the C# side and its bridge to Lua. Listeners are kept per event
 * name in the order they were added, and Dispatch calls each of them with the values it is given
 * (a listener of no arguments ignores them). DispatchToLua hands the event name and its values to
 * the global Lua function OnCSharpGameEvent(evt, ...), which the Lua scripts define; a request for
 * a window C# draws itself opens it there instead (CSharpWindowType.Open), and a guide step's end closes the guide
 * panel it drew.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Engine
{
    public static class GameDispatcher
    {
        public const string LUA_EVENT_FUNCTION = "OnCSharpGameEvent";

        /// <summary>
        /// Listeners per event name, each list in the order they were added; the lock guards
        /// adding, removing and the snapshot Invoke takes.
        /// </summary>
        private static readonly Dictionary<string, List<Delegate>> s_dicListeners = new Dictionary<string, List<Delegate>>();

        /// <summary>
        /// One overload per arity so callers' lambdas bind to a typed Action; all are stored as
        /// Delegate, so one event's list may mix arities.
        /// </summary>
        public static void AddEventListener(string evt, Action listener) { Add(evt, listener); }
        public static void AddEventListener<T>(string evt, Action<T> listener) { Add(evt, listener); }
        public static void AddEventListener<T0, T1>(string evt, Action<T0, T1> listener) { Add(evt, listener); }
        public static void AddEventListener<T0, T1, T2>(string evt, Action<T0, T1, T2> listener) { Add(evt, listener); }
        public static void AddEventListener<T0, T1, T2, T3>(string evt, Action<T0, T1, T2, T3> listener) { Add(evt, listener); }

        public static void RemoveEventListener(string evt, Action listener) { Remove(evt, listener); }
        public static void RemoveEventListener<T>(string evt, Action<T> listener) { Remove(evt, listener); }
        public static void RemoveEventListener<T0, T1>(string evt, Action<T0, T1> listener) { Remove(evt, listener); }
        public static void RemoveEventListener<T0, T1, T2>(string evt, Action<T0, T1, T2> listener) { Remove(evt, listener); }
        public static void RemoveEventListener<T0, T1, T2, T3>(string evt, Action<T0, T1, T2, T3> listener) { Remove(evt, listener); }

        /// <summary>
        /// Each overload packs its values into an object array for Invoke, boxing value types.
        /// </summary>
        public static void Dispatch(string evt) { Invoke(evt); }
        public static void Dispatch<T>(string evt, T arg) { Invoke(evt, arg); }
        public static void Dispatch<T0, T1>(string evt, T0 arg0, T1 arg1) { Invoke(evt, arg0, arg1); }
        public static void Dispatch<T0, T1, T2>(string evt, T0 arg0, T1 arg1, T2 arg2) { Invoke(evt, arg0, arg1, arg2); }
        public static void Dispatch<T0, T1, T2, T3>(string evt, T0 arg0, T1 arg1, T2 arg2, T3 arg3) { Invoke(evt, arg0, arg1, arg2, arg3); }

        public static void DispatchToLua(string evt, params object[] args)
        {
            // Open returns true when C# draws that window itself, and then Lua is not told at all.
            if (evt == CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW && CSharpWindowType.Open(args))
                return;
            // The guide's end closes its panel here and still goes on to Lua.
            if (evt == CSharpGameEvent.C2L_GUIDE_CLOSE)
                CSharpWindowType.Close(ModuleType.NEWBIE_PANEL);
            // Lua gets the name first, then the values: DispatchToLua("x", 1, 2) calls
            // OnCSharpGameEvent("x", 1, 2); a null args array passes the name alone.
            object[] callArgs = new object[1 + (args == null ? 0 : args.Length)];
            callArgs[0] = evt;
            if (args != null)
                Array.Copy(args, 0, callArgs, 1, args.Length);
            // A failing Lua call is logged and swallowed, so the caller carries on.
            try
            {
                Singleton<LuaManager>.Instance.CallFunction(LUA_EVENT_FUNCTION, callArgs);
            }
            catch (Exception e)
            {
                Logger.LogError("DispatchToLua " + evt + " failed", e);
            }
        }

        public static void DispatchToLua<T>(string evt, object arg0, T arg1, object arg2)
        {
            DispatchToLua(evt, new object[] { arg0, arg1, arg2 });
        }

        private static void Add(string evt, Delegate listener)
        {
            // A null listener is dropped here, so Invoke never meets one.
            if (listener == null)
                return;
            lock (s_dicListeners)
            {
                List<Delegate> list;
                if (!s_dicListeners.TryGetValue(evt, out list))
                    s_dicListeners[evt] = list = new List<Delegate>();
                list.Add(listener);
            }
        }

        private static void Remove(string evt, Delegate listener)
        {
            lock (s_dicListeners)
            {
                List<Delegate> list;
                // List.Remove takes out only the first equal delegate, so a listener added twice
                // needs two removes.
                if (s_dicListeners.TryGetValue(evt, out list))
                    list.Remove(listener);
            }
        }

        private static void Invoke(string evt, params object[] args)
        {
            Delegate[] listeners;
            lock (s_dicListeners)
            {
                List<Delegate> list;
                if (!s_dicListeners.TryGetValue(evt, out list) || list.Count == 0)
                    return;
                // A snapshot is copied under the lock and the calls run outside it, so a listener
                // may add or remove listeners; the change shows from the next dispatch.
                listeners = list.ToArray();
            }
            foreach (Delegate listener in listeners)
            {
                ParameterInfo[] ps = listener.Method.GetParameters();
                object[] callArgs = new object[ps.Length];
                // The call gets as many values as the listener has parameters: extras are dropped,
                // missing ones stay null. Dispatch("e", 5) to an Action<int, string> listener
                // passes [5, null].
                Array.Copy(args, callArgs, Math.Min(ps.Length, args.Length));
                try
                {
                    listener.DynamicInvoke(callArgs);
                }
                catch (TargetInvocationException e)
                {
                    // Rethrows the listener's own exception with its stack trace; it ends this
                    // dispatch, so later listeners are not called.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }
}
