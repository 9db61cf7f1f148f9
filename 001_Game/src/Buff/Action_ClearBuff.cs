/*
 * Buff action that asks BuffMgr to clear buffs on the entity picked by m_who, passing m_nice
 * straight through. Quitting undoes nothing.
 */
using UnityEngine;
namespace Buff
{
    /// <summary>
    /// 清除自身buff
    /// </summary>
    public class Action_ClearBuff:BTNode<BuffEventContext>
    {
        public int m_who;
        public int m_nice;

        public override void Init(params object[] list)
        {
            // Entries are read in the order who, then m_nice. Each must be a boxed int, or the
            // unboxing cast throws InvalidCastException.
            int num = 0;
            m_who = (int)list[num++];
            m_nice = (int)list[num++];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            BuffMgr.Instance.ClearBuff(target, m_nice);
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
        }
    }
}
