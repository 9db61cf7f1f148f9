/*
 * Buff action that sets the buff deny type of the entity picked by m_who to m_nice while the
 * action is active.
 */
using UnityEngine;

namespace Buff
{
    /// <summary>
    /// 禁止buff
    /// </summary>
    public class Action_DenyBuff:BTNode<BuffEventContext>
    {
        public int m_who;
        public int m_nice;

        public override void Init(params object[] list)
        {
            int num = 0;
            m_who = (int)list[num++];
            m_nice = (int)list[num++];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            target.SetBuffDenyType(m_nice);
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            // Quitting always writes 0, not whatever deny type the target held before Run.
            target.SetBuffDenyType(0);
        }
    }
}
