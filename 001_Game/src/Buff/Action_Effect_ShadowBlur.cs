/*
 * Buff action that starts a ghost effect through BuffEffectMgr on the entity picked by m_who and
 * removes its special effect on quit. Both steps skip a null target.
 */
namespace Buff
{
    public class Action_Effect_ShadowBlur:BTNode<BuffEventContext>
    {
        public int m_who;
        public float m_radius;
        public float m_interval;
        public float m_lifetime;

        public override void Init(params object[] list)
        {
            // Config order is who, radius, interval, lifetime. Each value must be boxed as exactly
            // int or float to unbox.
            int now = 0;
            m_who = (int)list[now++];
            m_radius = (float)list[now++];
            m_interval = (float)list[now++];
            m_lifetime = (float)list[now++];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            if(target!=null)
            {
                // Arguments go in a different order from Init: interval, lifetime, then radius
                // last.
                Singleton<BuffEffectMgr>.Instance.AddGhostEffect(target, m_interval, m_lifetime, m_radius);
            }
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(m_who);
            if(target!=null)
            {
                Singleton<BuffEffectMgr>.Instance.RemoveSpecialEffect(target);
            }
        }
    }
}
