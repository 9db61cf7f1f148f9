/*
 * Buff action that starts gravity on Who(2) with a configured direction, speed and radius, and
 * ends it on quit. It has no m_who, so it always acts on participant 2.
 */
using UnityEngine;
namespace Buff
{
    public class Action_Gravity:BTNode<BuffEventContext>
    {
        public float m_v;
        public float m_radius;
        public float m_dx;
        public float m_dy;
        public float m_dz;
        public override void Init(params object[] list)
        {
            m_v = (float)list[0];
            m_radius = (float)list[1];
            m_dx = (float)list[2];
            m_dy = (float)list[3];
            m_dz = (float)list[4];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase target = context.Who(2);
            // The direction is built from the three raw floats and passed without normalizing, so
            // its length is whatever was configured.
            Vector3 dir = Vector3.zero;
            dir.Set(m_dx, m_dy, m_dz);
            target.BeginGravity(dir, m_v, m_radius);
            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {
            EntityBase target = context.Who(2);
            target.EndGravity();
        }
    }
}
