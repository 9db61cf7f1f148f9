/*
 * Buff action that calls AniDie(null, true) on the entity picked by m_who. Quitting does nothing.
 */
namespace Buff
{
    public class Action_Kill:BTNode<BuffEventContext>
    {
        public int m_who;

        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            target.AniDie(null, true);
            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {
        }
    }
}
