/*
 * Steers a homing projectile at constant `_speed` toward a live target entity or a fixed target
 * point. Each tick it refreshes the point from the entity while the entity can be tracked. It ends
 * once it is within 0.5 units of the point on the XZ plane. Otherwise it turns toward the point,
 * turning harder the closer it gets, and moves forward. On a wall or a valid target HitTrigger
 * deactivates it; with no target at all it ends at once.
 */
using UnityEngine;

namespace Engine
{
    public class IzTrackTrajectory : IzShootTrajectory
    {
        /// <summary>
        /// Compared against a squared XZ distance, so 0.25 means an arrival radius of 0.5.
        /// </summary>
        private const float m_fMaxDis = 0.25f ;
        protected float _speed;
        protected float _turnBase;
        protected float _turnFactor;
        public IzTrackTrajectory()
        {
            this.m_iType = 305;
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            _speed       = param.speed;
            _turnBase    = param.turnBase;
            _turnFactor  = param.turnFactor;
        }
        /* update
         * fIntervalTime 距离上一帧的间隔时间(逻辑时间，非Unity游戏时间)
         * 默认是每帧更新一次轨迹参数
         * 注意，改帧率可以实现预先烘焙轨迹参数优化运行时性能开销
         */
        protected override void OnChange(float fIntervalTime)
        {
            // With neither a target entity nor a target point, the projectile ends where it is.
            if (this.m_kTarget == null && !this.m_vec3Target.HasValue)
            {
                this.OnHitEnd(this.m_vec3Pos, this.m_vec3Dir) ;
                this.Deactive();
            }
            else
            {
                // When the entity can no longer be tracked, the last recorded point is kept and
                // the projectile flies to that point instead.
                if (this.m_kTarget != null
                    && this.m_kTarget.CanBeTracked(this.m_kShooter.camp) )
                {
                    this.m_vec3Target = this.m_kTarget.position ;
                }
                float dis = this.m_vec3Target.Value.DistanceOnXZSquare(this.m_vec3Pos) ;
                if (dis < m_fMaxDis)
                {
                    this.OnHitEnd(this.m_vec3Pos, this.m_vec3Dir);
                    this.Deactive();
                }
                else
                {
                    // `dis` is the squared distance, so `_turnBase` is compared in squared units.
                    // `per` is clamped to 1 and then inverted, making it near 1 close to the
                    // target and 0 beyond `_turnBase`.
                    float per = dis / _turnBase;
                    if (per > 1f)
                    {
                        per = 1f;
                    }
                    per = 1f - per;
                    // The turn limit runs from `_turnFactor` far away up to 1 radian close in. For
                    // example, turnBase 100, dis 25 and turnFactor 0.2 give per 0.75 and a turn of
                    // 0.8. The limit is applied per update and is not scaled by the interval.
                    float vecRotateSpeed = Mathf.Lerp(_turnFactor, 1, per) ;
                    Vector3 dir = this.m_kTrans.position.DirOnXZ(this.m_vec3Target.Value);
                    // A magnitude delta of 0 rotates only the direction; the step length comes
                    // from speed times the interval.
                    this.m_kTrans.forward = Vector3.RotateTowards(this.m_kTrans.forward, dir, vecRotateSpeed, 0f);
                    // 速度*时间=位移
                    float x = _speed * fIntervalTime;
                    // 位置平移
                    this.m_kTrans.Translate(0f, 0f, x);
                    this.m_vec3Pos = this.m_kTrans.position;
                    // Position and direction are re-read from the transform after it moves, so hit
                    // callbacks use the current heading.
                    this.m_vec3Dir = this.m_kTrans.forward;
                }
            }
        }
        //更新end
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
                EntityBase entityTarget = EntityManager.Instance.GetEntityByGameObject(hitGO) ;
                // Non-hittable entities are not added to the ignore list here, so their trigger
                // events keep being checked.
                if (entityTarget != null
                    && this.IsHitTarget(entityTarget, this.m_iCamp))
                {
                    Vector3 hitPosition = kOther.ClosestPointOnBounds(this.m_kCollider.bounds.center);
                    this.OnHitTarget(entityTarget, hitPosition, this.m_vec3Dir);
                    this.OnHitSettle(entityTarget, hitPosition, this.m_vec3Dir);
                    this.Deactive();
                }
            }
        }
    }
}
