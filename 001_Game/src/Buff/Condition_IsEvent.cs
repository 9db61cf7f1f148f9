namespace Buff
{
    /// <summary>
    /// 事件过滤: passes when the event being handled is the one given to Init.
    /// </summary>
    public class Condition_IsEvent : BTNode<BuffEventContext>
    {
        public BuffEvent m_buffEvent;

        public override void Init(params object[] list)
        {
            m_buffEvent = (BuffEvent)list[0];
        }

        public override bool Run(BuffEventContext context)
        {
            return Result(context.buffEvent == m_buffEvent);
        }
    }
}
