/*
 * Buff action that moves the entity picked by m_who into another camp while active and writes its
 * saved camp back on quit. Both steps call ClearTarget on its AI memory.
 */
using UnityEngine;
namespace Buff
{
    public class Action_Camp:BTNode<BuffEventContext>
    {
        /// <summary>
        /// 目标:技能释放者是1 技能目标是2
        /// </summary>
        public int m_who;

        public int m_changetype;

        private int m_oldcamp;

        private int m_uniqcamp;

        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
            m_changetype = (int)list[1];
            // Independent-mode counter. Init resets it to 100, so successive independent Runs hand
            // out 100, 101, 102 and so on.
            m_uniqcamp = 100;                   //1xx 模式 可以配置1-100 防止重复阵营
        }

        public override bool Run(BuffEventContext context)
        {

            EntityBase target = context.Who(m_who);
            int campid = target.camp;
            // Type 1 copies Who(1)'s camp, type 2 copies Who(2)'s camp, and any other value takes
            // the next counter value.
            if (m_changetype == 1)
            {
                campid = context.Who(1).camp;
            }
            else if (m_changetype == 2)
            {
                campid = context.Who(2).camp;
            }
            else
            {
                campid = m_uniqcamp++;      //独立模式
            }
            // Only the camp seen at the latest Run is kept, and On_Quit writes back exactly that
            // value.
            m_oldcamp = target.camp;
            target.camp = campid;
            target.GetAIMemory().ClearTarget();
           
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            target.camp = m_oldcamp;
            target.GetAIMemory().ClearTarget();
        }
    }
}
