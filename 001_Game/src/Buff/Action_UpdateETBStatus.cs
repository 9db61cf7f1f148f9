/*
 * Buff action that sets status m_ETBStatus on the entity picked by m_who, passing any extra config
 * values as arguments, and removes that status on quit.
 */
namespace Buff
{
    /// <summary>
    /// 更新实体状态
    /// </summary>
    public class Action_UpdateETBStatus : BTNode<BuffEventContext>
    {
        public int m_ETBStatus;
        public int m_who;
        public object[] m_restParams;


        public override void Init(params object[] list)
        {
            m_ETBStatus = (int)list[0];
            m_who = (int)list[1];
            // Entries past the first two are copied in order. Four entries give a two-item array
            // holding list[2] and list[3]. With only two entries, m_restParams stays null and null
            // is passed.
            if (list.Length > 2)
            {
                m_restParams = new object[list.Length - 2];

                for (int iter = 2; iter != list.Length; ++iter)
                    m_restParams[iter - 2] = list[iter];
            }
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            target.SetETBStatus(this.m_ETBStatus, m_restParams);
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            target.RemoveETBStatus(m_ETBStatus);
        }
    }
}
