/*
 * Scope effect whose hit test strikes the entity given to SetTarget, facing from the effect's
 * position towards it, so that entity target must be set.
 */
using UnityEngine;

namespace Engine
{
    public class IzImmediateTrajectory : IzScopeTrajectory
    {
        public IzImmediateTrajectory()
        {
            m_iType = (int)TrajectoryEnum.IMMEDIATE;
        }

        protected override void DoHitTest()
        {
            Vector3 vec3Target = m_kTarget.centerPos;
            Vector3 vec3TargetDir = m_vec3Pos.DirOnXZ(vec3Target);
            OnHitTarget(m_kTarget, vec3Target, vec3TargetDir);
            OnHitSettle(m_kTarget, vec3Target, vec3TargetDir);
        }
    }
}
