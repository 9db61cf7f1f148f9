/*
 * Buff action that, for a positive buff id, creates that buff through BuffMgr with Who(1) as its
 * source and adds it to the entity picked by m_who. Quitting leaves the buff in place.
 */
using UnityEngine;
namespace Buff
{
    public class Action_AddBuff:BTNode<BuffEventContext>
    {
        public int m_who;
        public int m_buffid;
        public float m_life;

        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
            m_buffid = (int)list[1];
            m_life = (float)list[2];
        }

        public override bool Run(BuffEventContext context)
        {
            if (m_buffid > 0)
            {
                EntityBase target = context.Who(m_who);
                BuffBase buff = BuffMgr.Instance.CreateBuff(m_buffid, context.Who(1), "");
                // A positive m_life becomes an absolute expiry time: a life of 5 at Time.time 12
                // gives 17. Zero or less skips SetLifeTime.
                if (m_life > 0)
                {
                    buff.SetLifeTime(m_life + Time.time);
                }

                BuffMgr.Instance.AddBuff(target, buff);
            }
            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {
        }
    }
}
