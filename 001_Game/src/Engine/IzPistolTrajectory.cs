/*
 * Fires a straight bullet at a constant `_speed` along its forward axis until the summed distance
 * reaches `_range`; it then ends without any explosion. HitTrigger deactivates the bullet on a
 * wall. On a valid target it applies the hit and settlement, then either deactivates (`_puncture`
 * 0) or ignores that target and keeps flying (any other value). Non-hittable entities are ignored
 * from then on.
 */
using UnityEngine;

namespace Engine
{
    /// <summary>
    /// 火枪弹道
    /// </summary>
    public class IzPistolTrajectory : IzShootTrajectory
    {
        protected float _range      = 0;
        protected float _speed      = 0;
        /// <summary>
        /// 0 means the first target stops the bullet; any other value lets it pass through every
        /// target.
        /// </summary>
        protected int   _puncture   = 0;
        public IzPistolTrajectory()
        {
            this.m_iType = 302;
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            this._range     = param.range;
            this._speed     = param.speed;
            this._puncture  = param.puncture;
        }
        /* update
         * fIntervalTime 距离上一帧的间隔时间(逻辑时间，非Unity游戏时间)
         * 默认是每帧更新一次轨迹参数
         * 注意，控制帧率可以实现预先烘焙轨迹参数优化运行时性能开销
         */
        protected override void OnChange(float fIntervalTime)
        {
            // Step length for this tick; for example, speed 30 and interval 0.05 give 1.5.
            float offset = this._speed * fIntervalTime ;
            this.m_fMoveDis += offset ;
            // At the end of the range the bullet is not moved this tick, and OnHitEnd receives the
            // previous position.
            if (this.m_fMoveDis >= this._range)
            {
                this.OnHitEnd(this.m_vec3Pos, this.m_vec3Dir);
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
        protected override void HitTrigger(Collider kOther)
        {
            GameObject hitGO = kOther.gameObject ;
            if (this.IsHitWall(hitGO))
            {
                Vector3 hitPosition = kOther.ClosestPointOnBounds(this.m_kCollider.bounds.center);
                this.OnHitWall(hitGO, hitPosition, this.m_vec3Dir);
                this.Deactive();
            }
            else
            {
                // 是否是角色单位
                EntityBase entityTarget = EntityManager.Instance.GetEntityByGameObject(hitGO) ;
                if (entityTarget != null)
                {
                    if (this.IsHitTarget(entityTarget, this.m_iCamp) == true)
                    {
                        Vector3 hitPosition = kOther.ClosestPointOnBounds(this.m_kCollider.bounds.center);
                        this.OnHitTarget(entityTarget, hitPosition, this.m_vec3Dir);
                        this.OnHitSettle(entityTarget, hitPosition, this.m_vec3Dir) ;
                        if (this._puncture == 0)
                        {
                            this.Deactive() ;
                        }
                        else
                        {
                            // A punctured target is ignored from now on, so the trigger events it
                            // keeps sending during overlap do not hit it again.
                            this.AddIgnoreCollideGameObject(hitGO);
                        }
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
