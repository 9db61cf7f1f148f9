/*
 * Buff action that, for a positive AI id, asks AIMgr for a new instance with the configured
 * parameters and pushes it onto the entity picked by m_who. On quit it pops one off.
 */
using System.Collections.Generic;
using System.Linq;

namespace Buff
{
    /// <summary>
    /// 动态切换AI
    /// </summary>
    public class Action_PushAI : BTNode<BuffEventContext>
    {
        public int m_who;
        public int m_aiid;
        public  List<object> m_aiparams;
       

        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
            m_aiid = (int)list[1];
            // The third config entry must be a List<object>. Its items become the argument array
            // on each Run.
            m_aiparams = (List<object>)list[2];
        }

        public override bool Run(BuffEventContext context)
        {
            if (m_aiid > 0)
            {
                EntityBase target = context.Who(m_who);
                AI.AIBase ai = AIMgr.Instance.CreateAI(m_aiid, m_aiparams.ToArray());
                target.PushAI(ai);
            }
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            // Each On_Quit pops once, which balances a single Run. A zero or negative id skips
            // both the push and the pop.
            if (m_aiid > 0)
            {
                EntityBase target = context.Who(m_who);
                target.PopAI();
            }
        }
    }
}
