/*
 * Moves a missile along its forward axis with a speed that starts at zero and grows by `_accel`
 * per unit of logical time, capped at `_maxSpeed`. The distance travelled is summed in
 * `m_fMoveDis`. When that sum reaches `_range`, the missile ends, explodes at its current position
 * and deactivates. Through HitTrigger, a wall or a valid target also makes it explode and
 * deactivate at the contact point. Entities it cannot hit are added to the ignore list, so their
 * triggers stop reaching it.
 */
using UnityEngine;

namespace Engine
{
    /// <summary>
    /// 导弹弹道
    /// </summary>
    public class IzMissileTrajectory : IzShootTrajectory
    {
        /// <summary>
        /// Current speed. It is 0 at the start of every flight because Clear resets it.
        /// </summary>
        private float m_fCurSpeed;

        protected float _range = 0;
        protected float _accel = 0;
        protected float _maxSpeed = 0;

        public IzMissileTrajectory()
        {
            this.m_iType = 303;
        }
        // clear when destroy
        protected override void Clear()
        {
            base.Clear();
            this.m_fCurSpeed = 0;
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            _range = param.range;
            _accel = param.accel;
            _maxSpeed = param.maxSpeed;
        }
        /* update
         * fIntervalTime 距离上一帧的间隔时间(逻辑时间，非Unity游戏时间)
         * 默认是每帧更新一次轨迹参数
         * 注意，控制帧率可以实现预先烘焙轨迹参数优化运行时性能开销
         */
        protected override void OnChange(float fIntervalTime)
        {
            float preSpeed = this.m_fCurSpeed ;
            this.m_fCurSpeed += this._accel * fIntervalTime ;
            // Only the upper bound is enforced; speed is held at `_maxSpeed` once reached.
            if (this.m_fCurSpeed >= this._maxSpeed)
            {
                this.m_fCurSpeed = this._maxSpeed ;
            }
            // Distance this tick is the average of the old and new speed times the interval
            // (trapezoid rule). With accel 10, max 20, interval 0.1 and a previous speed of 0, the
            // new speed is 1 and the offset is 0.05.
            float offset = (preSpeed + this.m_fCurSpeed) * fIntervalTime / 2 ;
            this.m_fMoveDis += offset ;
            // When the range is reached, the missile is not moved this tick. It explodes at the
            // position from the previous tick.
            if (this.m_fMoveDis >= this._range)
            {
                this.OnHitEnd(this.m_vec3Pos, this.m_vec3Dir);
                this.BombTrigger(this.m_vec3Pos);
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
        // override base
        protected override void HitTrigger(Collider kOther)
        {
            GameObject hitGO = kOther.gameObject ;
            if (this.IsHitWall(hitGO))
            {
                // The contact point is taken as the point on the other collider's bounds closest
                // to the missile collider's centre.
                Vector3 hitPosition = kOther.ClosestPointOnBounds(this.m_kCollider.bounds.center);
                this.OnHitWall(hitGO, hitPosition, this.m_vec3Dir) ;
                this.BombTrigger(hitPosition) ;
                this.Deactive() ;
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
                        // Settlement receives the missile's own position, while OnHitTarget and
                        // the explosion use the contact point.
                        this.OnHitSettle(entityTarget, this.m_vec3Pos, this.m_vec3Dir) ;
                        this.BombTrigger(hitPosition) ;
                        this.Deactive() ;
                    }
                    else
                    {
                        // A non-hittable entity is ignored from now on, so repeated trigger events
                        // from it are not processed again.
                        this.AddIgnoreCollideGameObject(hitGO);
                    }
                }
            }
        }
    }
}
