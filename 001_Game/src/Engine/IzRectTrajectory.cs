/*
 * Applies an area hit over a rectangle that starts at the trajectory position and extends along
 * its direction. The rectangle is `_length` long and `_width` wide, and the entity query is
 * filtered by camp. Every entity returned gets OnHitTarget and OnHitSettle, with its centre as the
 * hit point and the XZ direction from the trajectory position as the hit direction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class IzRectTrajectory : IzScopeTrajectory
    {
        protected float _length;
        protected float _width;
        public IzRectTrajectory()
        {
            this.m_iType = 203;
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            _length = param.length;
            _width = param.width;
        }
        /* bullet move and hit test */
        protected override void DoHitTest()
        {
            // A fresh list is allocated on each hit test and filled by the query.
            List<EntityBase> outList = new List<EntityBase>() ;
            EntityManager.Instance.FindEntityInSkillRect(this.m_vec3Pos, this.m_vec3Dir
                    , _length, _width, ref outList, (int)this.m_iCamp) ;
            for (int i = 0; i < outList.Count; ++i)
            {
                EntityBase target = outList[i];
                Vector3 targetPos = target.centerPos ;
                // Hit direction points from the trajectory position to the target in the XZ plane,
                // ignoring height.
                Vector3 hitDir = this.m_vec3Pos.DirOnXZ(targetPos) ;
                this.OnHitTarget(target, targetPos, hitDir);
                this.OnHitSettle(target, targetPos, hitDir) ;
            }
        }
    }
}
