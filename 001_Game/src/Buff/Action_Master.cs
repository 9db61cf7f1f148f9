/*
 * Buff action that puts Who(2) under Who(1): Who(2) joins Who(1)'s camp, its AI memory records
 * Who(1) as master, and both entities' targets are cleared. Quitting restores Who(2)'s saved camp,
 * drops the master and clears its target again.
 */
using UnityEngine;
namespace Buff
{
    public class Action_Master:BTNode<BuffEventContext>
    {

        private int m_oldcamp;

        public override void Init(params object[] list)
        {
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(1);
            EntityBase selfTarget = context.Who(2);
            m_oldcamp = selfTarget.camp;
            selfTarget.camp = target.camp;
            AIMemory mem = selfTarget.GetAIMemory();
            mem.master = target;
            mem.ClearTarget();
            target.GetAIMemory().ClearTarget();
            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(2);
            target.camp = m_oldcamp;
            AIMemory mem = target.GetAIMemory();
            mem.master = null;
            mem.ClearTarget();
        }
    }
}
