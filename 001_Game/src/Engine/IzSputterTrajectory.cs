/*
 * Fires a straight bullet at constant `_speed` until it has covered `_range`, then ends without
 * exploding. On a wall it deactivates. On a valid target it applies the hit and settlement, then
 * explodes centred on that target's centre before deactivating, so nearby entities take splash.
 * Entities it cannot hit are ignored from then on.
 */
using UnityEngine;

namespace Engine
{
    /// <summary>
    /// 溅射弹道(子弹打到敌人进行爆炸)
    /// </summary>
    public class IzSputterTrajectory : IzShootTrajectory
    {
        protected float _range      = 0;
        protected float _speed      = 0;
        protected int   _puncture   = 0;
        public IzSputterTrajectory()
        {
            this.m_iType = 307;
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            _range      = param.range;
            _speed      = param.speed;
            _puncture   = param.puncture;
        }
        // bullet move and hit test
        protected override void OnChange(float fIntervalTime)
        {
            // Step length for this tick is speed times the logical interval.
            float offset = this._speed * fIntervalTime;
            this.m_fMoveDis += offset;
            // At the end of the range the bullet ends at its last position without an explosion.
            if (this.m_fMoveDis >= this._range)
            {
                this.OnHitEnd(this.m_vec3Pos, this.m_vec3Dir) ;
                this.Deactive();
            }
            else
            {
                // 位置平移
                this.m_kTrans.Translate(0f, 0f, offset) ;
                this.m_vec3Pos = this.m_kTrans.position;
            }
        }
        //更新end
        // collider process
        protected override void HitTrigger(Collider kOther)
        {
            GameObject hitGO = kOther.gameObject ;
            if (this.IsHitWall(hitGO))
            {
                Vector3 hitPosition = kOther.ClosestPointOnBounds(this.m_kCollider.bounds.center);
                this.OnHitWall(hitGO, hitPosition, this.m_vec3Dir) ;
                this.Deactive() ;
            }
            else
            {
                // 是否是角色单位
                EntityBase entityTarget = EntityManager.Instance.GetEntityByGameObject(hitGO);
                if (entityTarget != null)
                {
                    if (this.IsHitTarget(entityTarget, this.m_iCamp) == true)
                    {
                        Vector3 hitPosition = kOther.ClosestPointOnBounds(this.m_kCollider.bounds.center);
                        this.OnHitTarget(entityTarget, hitPosition, this.m_vec3Dir) ;
                        this.OnHitSettle(entityTarget, hitPosition, this.m_vec3Dir) ;
                        // The explosion is centred on the struck target's centre, not on the
                        // contact point.
                        this.BombTrigger(entityTarget, entityTarget.centerPos);
                        this.Deactive() ;
                    }
                    else
                    {
                        // A non-hittable entity is ignored so its repeated trigger events stop
                        // reaching HitTrigger.
                        this.AddIgnoreCollideGameObject(hitGO) ;
                    }
                }
            }
        }
    }
}
