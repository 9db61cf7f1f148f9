// Part of the stand-in for the Unity engine: the frame loop (FixedUpdate at fixed steps, then Update...) (EngineLoop, a stand-in-only API for Run/ and the tests), Time,
// the object registries, destruction and coroutine scheduling. Time is simulated: realtimeSinceStartup is the sum of the
// unscaled frame times handed to RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Clear() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f; timeScale = 1f; frameCount = 0; }
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static bool endOfFrame;
        static float fixedTime;

        // Lets other stand-ins (the DOTween updater) run each frame without a MonoBehaviour; called after Time has advanced.
        public static event Action FrameBegin;

        public static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            // The scaled frame time has no upper limit here, whereas Unity clamps Time.deltaTime
            // to Time.maximumDeltaTime.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            FrameBegin?.Invoke();

            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && !mb.started) { mb.started = true; StartMessage(mb); }
            // No cap limits the fixed steps either: with fixedDeltaTime 0.02, a 1-second frame
            // runs FixedUpdate about 50 times in a row, which Unity's maximumDeltaTime would cut
            // short.
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f; fixedTime -= Time.fixedDeltaTime)
                foreach (var mb in behaviours.ToArray())
                    if (Live(mb) && mb.started) mb.Send("FixedUpdate");
            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && mb.started) mb.Send("Update");
            NavMeshAgent.StepAll(Time.deltaTime);
            // Triggers are stepped once per frame, after Update, however many fixed steps ran; in
            // Unity, physics and its trigger messages run within each fixed step, right after
            // FixedUpdate.
            Physics.StepTriggers();
            Resume(false);
            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && mb.started) mb.Send("LateUpdate");
            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && mb.started && mb.owner.GetComponent<Camera>() is Camera cam && cam.enabled)
                {
                    // No rendering happens between OnPreRender and OnPostRender here, whereas
                    // Unity draws the camera's view between the two messages.
                    mb.Send("OnPreRender");
                    if (Live(mb)) mb.Send("OnPostRender");
                }
            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && mb.started) mb.Send("OnGUI");
            Resume(true);
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void Focus(bool focused) => Broadcast("OnApplicationFocus", focused);

        public static void Quit()
        {
            foreach (var mb in behaviours.ToArray()) if (Object.Alive(mb)) mb.Send("OnApplicationQuit");
            PlayerPrefs.SaveIfLoaded();
            DestroyAll();
        }

        // Destroys every object and clears Time, Input, GUI answers and the registries, so that each test starts clean.
        public static void Reset()
        {
            DestroyAll();
            gameObjects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            Time.Clear();
            Time.fixedDeltaTime = 0.02f;
            fixedTime = 0f;
            Input.Clear();
            GUI.Clear();
            Application.Clear();
            PlayerPrefs.Clear();
            NavMeshAgent.Clear();
            Physics.Clear();
            Shader.globals.Clear();
            EventSystems.EventSystem.current = null;
        }

        static bool Live(MonoBehaviour mb) => !mb.isDestroyed && mb.onEnabled;

        static void StartMessage(MonoBehaviour mb)
        {
            if (mb.Send("Start") is IEnumerator routine && Live(mb)) mb.StartCoroutine(routine);
        }

        static void Broadcast(string message, bool value)
        {
            foreach (var mb in behaviours.ToArray()) if (Live(mb)) mb.Send(message, value, typeof(bool));
        }

        static void DestroyAll()
        {
            foreach (var go in gameObjects.ToArray()) if (!go.isDestroyed && go.tr.parentTr == null) DestroyNow(go);
            foreach (var go in gameObjects.ToArray()) DestroyNow(go);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && (object)mb.owner == go) mb.Refresh();
            foreach (var ch in go.tr.children.ToArray()) RefreshTree(ch.owner);
        }

        internal static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                var items = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in items) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                var all = go.Descendants(true).ToList();
                foreach (var g in all) foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; mb.Send("OnDisable"); }
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray()) DestroyComponent(c);
                    g.isDestroyed = true;
                    gameObjects.Remove(g);
                }
                go.tr.parentTr?.children.Remove(go.tr);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; mb.Send("OnDisable"); }
                DestroyComponent(c);
                c.owner?.components.Remove(c);
            }
            else o.isDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.isDestroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken) mb.Send("OnDestroy");
                behaviours.Remove(mb);
            }
            c.isDestroyed = true;
        }

        // Runs a coroutine until its next yield and notes what it waits for.
        internal static void Step(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.resumeFrame = y is WaitForEndOfFrame && !endOfFrame ? Time.frameCount : Time.frameCount + 1;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co, bool endPhase)
        {
            if (Time.frameCount < co.resumeFrame) return false;
            if (co.waitFor is WaitForEndOfFrame) return endPhase;
            if (endPhase) return false;
            if (co.waitFor is Coroutine other) return other.done;
            if (co.waitFor is IAsyncWait w) return w.IsDone;
            return true;
        }

        static void Resume(bool endPhase)
        {
            endOfFrame = endPhase;
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner) || !co.owner.owner.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endPhase)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            endOfFrame = false;
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out var t)) return t;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x));
                    if (t != null) break;
                }
                if (t != null) typeCache[name] = t;
                return t;
            }
        }
    }
}
