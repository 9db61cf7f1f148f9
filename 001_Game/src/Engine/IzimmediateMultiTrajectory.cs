/*
 * Area effect that hits every entity found within _radius of its current position, filtered by its
 * camp, and plays the hit effect and settlement on each one. It reads the scope parameters through
 * the base parser, then adds the radius.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class IzimmediateMultiTrajectory : IzScopeTrajectory
    {
        protected float _radius = 0;    // 范围半径

        public IzimmediateMultiTrajectory()
        {
            m_iType = (int)TrajectoryEnum.IMMEDIATE_MULTI;
        }

        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            _radius = param.radius;
        }

        protected override void DoHitTest()
        {
            List<EntityBase> listEntity = new List<EntityBase>();
            // A fresh list is built for each test, so results never carry over between intervals.
            Singleton<EntityManager>.Instance.FindEntityInSkillCircle(m_vec3Pos, _radius, ref listEntity, m_iCamp);

            // 打击目标
            for (int i = 0; i < listEntity.Count; i++)
            {
                EntityBase entity = listEntity[i];
                Vector3 vec3Target = entity.centerPos;
                Vector3 vec3TargetDir = m_vec3Pos.DirOnXZ(vec3Target);
                OnHitTarget(entity, vec3Target, vec3TargetDir);
                OnHitSettle(entity, vec3Target, vec3TargetDir);
            }
        }
    }
}
