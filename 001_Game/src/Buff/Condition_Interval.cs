namespace Buff
{
    /// <summary>
    /// 定时间隔: for buffs driven by BuffEvent.Timer (run every frame with context.time = Time.time).
    /// The first run starts the count; after that it passes once every m_interval seconds.
    /// </summary>
    public class Condition_Interval : BTNode<BuffEventContext>
    {
        public float m_interval;
        private float m_nextTime = -1f;

        public override void Init(params object[] list)
        {
            m_interval = (float)list[0];
        }

        public override bool Run(BuffEventContext context)
        {
            if (m_nextTime < 0f)
            {
                m_nextTime = context.time + m_interval;
                return Result(false);
            }
            if (context.time < m_nextTime)
            {
                return Result(false);
            }
            m_nextTime = context.time + m_interval;
            return Result(true);
        }
    }
}
