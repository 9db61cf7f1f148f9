/*
 * Buff action that adds m_percentval to the cooldown rate of skill type m_skillType on the entity
 * picked by m_who on each Run. On quit it subtracts the running total.
 */
using UnityEngine;
namespace Buff
{
    public class Action_UpdateCDRate:BTNode<BuffEventContext>
    {
        public int m_who;
        public int m_skillType;
        public float m_percentval;
        private float m_count = 0;

        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
            m_skillType = (int)list[1];
            m_percentval = (float)list[2];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            if (target != null)
            {
                target.AddSkillCDRate(m_skillType, m_percentval);
                // Running total of what was added: 0.1 applied twice makes 0.2, and On_Quit then
                // passes -0.2.
                m_count += m_percentval;
            }
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            if (target != null)
            {
                target.AddSkillCDRate(m_skillType, -1.0f * m_count);
            }
        }
    }
}
