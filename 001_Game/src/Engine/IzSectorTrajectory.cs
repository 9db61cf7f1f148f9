/*
 * Applies an area hit over a sector around the trajectory position facing its direction, with
 * `_radius` and `_angle` from config; the entity query is filtered by camp. Every entity returned
 * gets OnHitTarget at its centre, and settlement receives the trajectory position as the source
 * point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class IzSectorTrajectory : IzScopeTrajectory
    {
        protected float _radius;
        protected float _angle;
        public IzSectorTrajectory()
        {
            this.m_iType = 202;
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            _radius = param.radius;
            _angle = param.angle;
        }
        /* bullet move and hit test */
        protected override void DoHitTest()
        {
            List<EntityBase> outList = new List<EntityBase>() ;
            // The query takes angle before radius, which is the reverse of the field order.
            EntityManager.Instance.FindEntityInSkillSector(this.m_vec3Pos, this.m_vec3Dir
                    , _angle, _radius, ref outList, (int)this.m_iCamp) ;
            for (int i = 0; i < outList.Count; ++i)
            {
                EntityBase target = outList[i];
                Vector3 targetPos = target.centerPos ;
                // Hit direction points from the sector origin to the target in the XZ plane.
                Vector3 hitDir = this.m_vec3Pos.DirOnXZ(targetPos) ;
                this.OnHitTarget(target, targetPos, hitDir);
                // 对于范围判定的扇形弹道，把施法者位置做为伤害产生处传给被击对象
                this.OnHitSettle(target, this.m_vec3Pos, hitDir) ;
            }
        }
    }
}
