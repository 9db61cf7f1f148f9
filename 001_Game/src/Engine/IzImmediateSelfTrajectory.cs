/*
 * Scope effect whose hit test always targets the shooter itself, at its centre and facing its
 * forward direction, so a shooter must be set before activation.
 */
using UnityEngine;

// 释放者身上触发技能，原地效果
namespace Engine
{
    public class IzImmediateSelfTrajectory : IzScopeTrajectory
    {
        public IzImmediateSelfTrajectory()
        {
            m_iType = (int)TrajectoryEnum.IMMEDIATE_SELF;
        }

        protected override void DoHitTest()
        {
            Vector3 vec3Target = m_kShooter.centerPos;
            Vector3 vec3TargetDir = m_kShooter.forward;
            OnHitTarget(m_kShooter, vec3Target, vec3TargetDir);
            OnHitSettle(m_kShooter, vec3Target, vec3TargetDir);
        }
    }
}
