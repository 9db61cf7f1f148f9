/*
 * Area effect whose scope hit test finds entities within _radius of its position for its camp,
 * then plays the hit effect and settlement on each one. Its parser reads the scope parameters
 * first, then the radius.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Engine
{
	public class IzCircleTrajectory : IzScopeTrajectory
	{
		protected float _radius = 0;    // 范围半径

		public IzCircleTrajectory()
		{
			m_iType = (int)TrajectoryEnum.CIRCLE;
		}

		protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
		{
			base.ParseTrajectoryParam(param);
			_radius = param.radius;
		}

		protected override void DoHitTest()
		{
			List<EntityBase> listEntity = new List<EntityBase>();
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
