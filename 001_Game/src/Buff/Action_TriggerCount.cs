/*
 * Buff action that adds one to the owning buff's triggerCount on every Run. Init and quit do
 * nothing.
 */
namespace Buff
{
    /// <summary>
    /// 触发计数
    /// </summary>
    public class Action_TriggerCount:BTNode<BuffEventContext>
    {

        public override void Init(params object[] list)
        {
        }

        public override bool Run(BuffEventContext context)
        {
            context.buff.triggerCount += 1;
            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {
        }
    }
}
