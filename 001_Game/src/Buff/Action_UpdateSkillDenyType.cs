/*
 * Blocks one skill type on a chosen entity while the buff is active: Run calls DenySkillType, and
 * On_Quit calls UnDenySkillType with the same type and entity selector.
 */
using UnityEngine;

namespace Buff
{
    public class Action_UpdateSkillDenyType : BTNode<BuffEventContext>
    {
        public int m_skillType;
        public int m_who;

        public override void Init(params object[] list)
        {
            m_skillType = (int)list[0];
            m_who = (int)list[1];
        }
        public override bool Run(BuffEventContext context)
        {
            // The entity is looked up again from each context, so Run and On_Quit act on whoever
            // m_who resolves to at that moment.
            EntityBase who = context.Who(m_who);
            who.DenySkillType(m_skillType);
            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {
            EntityBase who = context.Who(m_who);
            who.UnDenySkillType(m_skillType, false);
        }
    }

}
