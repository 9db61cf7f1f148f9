/*
 * Passes at most once per interval. Init schedules the first pass at once when m_TriggerOnStart is
 * true, otherwise m_Interval later.
 */
using Engine;
using UnityEngine;

namespace AI
{
    public class Condition_Timer : BTNode<EntityBase>
    {
        public float m_Interval;
        public bool m_TriggerOnStart;

        private float m_NextTime;

        public override void Init(params object[] list) {
            m_Interval = (float)list[0];
            m_TriggerOnStart = (bool)list[1];

            m_NextTime = Time.time + (m_TriggerOnStart ? 0f : m_Interval);
        }

        public override bool Run(EntityBase obj)
        {
            var curTime = Time.time;
            bool bRes = curTime >= m_NextTime;
            if (bRes == true)
            {
                // Each pass reschedules from the current time, so a late check delays every later
                // pass.
                m_NextTime = curTime + m_Interval;
            }

            return Result(bRes);
        }
    }
}
