/*
 * Routes each incoming packet, by its proto id, to the C# listeners and then the Lua listeners
 * registered for that id. RemoveCmdListener drops every listener of an id. A packet dispatched
 * from another thread (the socket's connect callback) is queued and handed out on the main
 * thread's next tick.
 */
using System.Collections.Generic;
using System.Threading;
using LuaInterface;

namespace Engine
{
    public class ProtocolMediator : ITick
    {
        /// <summary>
        /// Listeners take the packet only; the id they were registered under is not passed to them.
        /// </summary>
        public delegate void CALL_BACK_FUNC(ProtoBase proto);

        private static ProtocolMediator s_kInstance;

        /// <summary>
        /// Listeners for each proto id, in the order they were added; adding the same callback
        /// twice makes it run twice per packet.
        /// </summary>
        private readonly Dictionary<int, List<CALL_BACK_FUNC>> m_dicListeners = new Dictionary<int, List<CALL_BACK_FUNC>>();
        private readonly Dictionary<int, List<LuaFunction>> m_dicLuaListeners = new Dictionary<int, List<LuaFunction>>();
        private readonly QueueWithLock<ProtoBase> m_kPending = new QueueWithLock<ProtoBase>();
        /// <summary>
        /// The thread that creates the instance counts as the main thread, so the first call to
        /// Instance must happen on the main thread.
        /// </summary>
        private readonly int m_iMainThreadId = Thread.CurrentThread.ManagedThreadId;

        public ProtocolMediator()
        {
        }

        public static ProtocolMediator Instance
        {
            get
            {
                if (s_kInstance == null)
                    s_kInstance = new ProtocolMediator();
                return s_kInstance;
            }
        }

        public static ProtocolMediator GetInstance()
        {
            return Instance;
        }

        public void AddCmdListener(int protoId, CALL_BACK_FUNC callBack)
        {
            List<CALL_BACK_FUNC> list;
            // The list for an id is created by its first listener and lives until
            // RemoveCmdListener drops it.
            if (!m_dicListeners.TryGetValue(protoId, out list))
                m_dicListeners[protoId] = list = new List<CALL_BACK_FUNC>();
            list.Add(callBack);
        }

        public void AddCmdListenerLua(int protoId, LuaFunction callBack)
        {
            List<LuaFunction> list;
            if (!m_dicLuaListeners.TryGetValue(protoId, out list))
                m_dicLuaListeners[protoId] = list = new List<LuaFunction>();
            list.Add(callBack);
        }

        public void RemoveCmdListener(int protoId)
        {
            m_dicListeners.Remove(protoId);
            m_dicLuaListeners.Remove(protoId);
        }

        public void DispatchCmdEvent(int protoId, ProtoBase proto)
        {
            // A queued packet is later dispatched under proto.m_ProtoId, not under the protoId
            // given here.
            if (Thread.CurrentThread.ManagedThreadId != m_iMainThreadId)
            {
                m_kPending.Enqueue(proto);
                TickManager.Instance.AddTick(this);
                return;
            }
            List<CALL_BACK_FUNC> list;
            if (m_dicListeners.TryGetValue(protoId, out list))
            {
                // Looping over a copy lets a listener add or remove listeners mid-dispatch; one
                // added now first hears the next packet.
                foreach (CALL_BACK_FUNC callBack in list.ToArray())
                    callBack(proto);
            }
            List<LuaFunction> luaList;
            if (m_dicLuaListeners.TryGetValue(protoId, out luaList))
            {
                foreach (LuaFunction callBack in luaList.ToArray())
                    callBack.Call(proto);
            }
        }

        public void OnTick(float dt)
        {
            // The mediator unregisters itself first, so it ticks only while packets are waiting;
            // packets queued while this loop drains are handed out in the same tick.
            TickManager.Instance.RemoveTick(this);
            while (m_kPending.Count > 0)
            {
                ProtoBase proto = m_kPending.Dequeue();
                DispatchCmdEvent(proto.m_ProtoId, proto);
            }
        }
    }
}
