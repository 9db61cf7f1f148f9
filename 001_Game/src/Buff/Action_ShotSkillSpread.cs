/*
 * Buff action that sets skillSpreadType on the entity picked by m_who to the configured type while
 * active.
 */
using UnityEngine;

namespace Buff
{
    /// <summary>
    /// 短时间技能弹道变换
    /// </summary>
    public class Action_ShotSkillSpread:BTNode<BuffEventContext>
    {
        public int m_who;
        public int m_type;
        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
            m_type = (int)list[1];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            target.skillSpreadType = m_type;
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            // Quitting resets the type to 0, not to the value the entity had before Run.
            target.skillSpreadType = 0;
        }
    }
}
