/*
 * Calls OnTick on every registered ITick once a frame, in the order they were added. GlobalTimer
 * drives it from its Update. Adding and removing may come from any thread and from inside a tick;
 * a tick removed during a frame is not called again in that frame.
 */
using System.Collections.Generic;

namespace Engine
{
    public class TickManager : Singleton<TickManager>
    {
        private readonly List<ITick> m_listTicks = new List<ITick>();
        private readonly object m_kLock = new object();

        public void AddTick(ITick tick)
        {
            lock (m_kLock)
            {
                if (tick != null && !m_listTicks.Contains(tick))
                    m_listTicks.Add(tick);
            }
        }

        public void RemoveTick(ITick tick)
        {
            lock (m_kLock)
            {
                m_listTicks.Remove(tick);
            }
        }

        public void Update(float dt)
        {
            ITick[] ticks;
            lock (m_kLock)
            {
                ticks = m_listTicks.ToArray();
            }
            foreach (ITick tick in ticks)
            {
                bool live;
                lock (m_kLock)
                {
                    live = m_listTicks.Contains(tick);
                }
                if (live)
                    tick.OnTick(dt);
            }
        }
    }
}
