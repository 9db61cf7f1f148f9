/*
 * Buff action that raises the invisible count of the entity picked by m_who by one per Run and
 * removes the whole accumulated amount on quit.
 */
using UnityEngine;
namespace Buff
{
    public class Action_InVisible : BTNode<BuffEventContext>
    {
        public int m_who;
        private int m_count = 0;

        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            if (target != null)
            {
                target.AddInvisibleCount(1);
                // Counts only the increments that landed, so quitting balances them: three Runs
                // add 3 and On_Quit adds -3.
                m_count++;
            }
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            if (target != null)
            {
                target.AddInvisibleCount(-1 * m_count);
            }
        }
    }
}
