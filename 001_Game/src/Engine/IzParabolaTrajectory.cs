/*
 * Lobs a projectile on an arc from its position to a target point so that it lands after `_delay`.
 * Start picks the target through NeedTargetPos with `_range` and snaps that point's height to the
 * ground below it. It then derives a constant horizontal speed and a constant downward
 * acceleration from the distance and the delay, loads a separate arc effect, and only then calls
 * base.Start. Each OnChange runs the base update first and, while IsDelayEnd is false, advances
 * the position along the arc and moves the effect with it. DoChange and Clear both stop and
 * release that effect.
 */
using UnityEngine;

namespace Engine
{
    public class IzParabolaTrajectory : IzCircleTrajectory
    {
        /// <summary>
        /// Separate effect that follows the arc. It is released and nulled in both Clear and
        /// DoChange, so it never outlives the flight.
        /// </summary>
        private IzCommonEffect m_pEffect;

        //初始化为0，这样不配置抛物线参数的弹道会一直悬空在半空中，比较容易发现配置错误
        protected float _vCurrSpeed = 0;
        protected float _vAccel     = 0;    //垂直方向加速度
        protected float _vSpeed     = 0;    //垂直方向初始速度
        protected float _hSpeed     = 0;    //水平方向速度
        /// <summary>
        /// Passed to NeedTargetPos when choosing the landing point.
        /// </summary>
        protected float _range      = 0;

        public IzParabolaTrajectory()
        {
            this.m_iType = 207;
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            _vSpeed = param.vSpeed;
            _range  = param.range;
        }
        // clear when destroy
        protected override void Clear()
        {
            base.Clear();
            if (null != m_pEffect)
            {
                m_pEffect.Stop();
                m_pEffect.Release(true);
                m_pEffect = null;
            }
        }
        /* bullet active
         * 初始化轨迹参数：设置起始位置，飞行速度，飞行方向
         * 也是在这里生成实际的弹道对象，主类预先生成的是对strategy的引用，
         * 这样在技能频繁发射时，可以复用之前的弹道对象，减少在堆上开辟内存的开销
         */
        protected override void Start()
        {
            NeedTargetPos(_range);
            AdjustTargetPosY();
            //计算水平方向速度
            float hDistance = this.m_vec3Pos.DistanceOnXZ(this.m_vec3Target.Value);
            // Horizontal speed is the XZ distance divided by the flight time; for example, 6 units
            // over a `_delay` of 2 gives 3 per unit of time.
            _hSpeed = hDistance / _delay;

            //计算垂直方向加速度
            float vDis = this.m_vec3Pos.y - this.m_vec3Target.Value.y;
            // Solves vSpeed*T − a*T²/2 = −vDis for a, so the arc starts with upward speed
            // `_vSpeed` and ends at the target height after T = `_delay`. For example, with vDis
            // 0, vSpeed 5 and T 2, a = 2*(0+10)/4 = 5, and 5*2 − 5*4/2 = 0.
            _vAccel    = 2 * (vDis + this._vSpeed * this._delay) / (this._delay * this._delay);

            //载入特效
            this.LoadParabolaEffect(this.m_kTrajectoryConfig.parabolaEffect);

            // The arc values are computed from `m_vec3Pos` and the target before base.Start runs.
            base.Start();
        }
        private void AdjustTargetPosY()
        {
            Vector3 pos = this.m_vec3Target.Value;
            // The ray starts at height 100 and reaches 200 down, so ground between y = 100 and y =
            // −100 is found.
            pos.y = 100;
            RaycastHit posHit;
            bool ret = Physics.Raycast(pos, Vector3.down, out posHit, 200);
            if (ret)
            {
                if (this.IsHitGround(posHit.collider.gameObject))
                {
                    // Lands on the top face of the ground collider's bounds, not on the exact ray
                    // hit point.
                    pos.y = posHit.collider.bounds.center.y + posHit.collider.bounds.extents.y;
                }
                else
                {
                    // A hit on something other than ground keeps the original target height. With
                    // no hit at all, the target is left untouched.
                    pos.y = this.m_vec3Target.Value.y;
                }
                this.m_vec3Target = pos;
            }
        }
        private void LoadParabolaEffect(SkillEffectVo kParabolaEffect)
        {
            if (kParabolaEffect.effectId > 0)
            {
                IzCommonEffect.ON_LOAD_RES_FINISH load_finish;
                load_finish = (IzCommonEffect kEff, bool bSucceed, object kArg) =>
                {
                    // The effect is only placed and played if the effect parent still exists when
                    // loading finishes.
                    if (bSucceed && this.m_kEffectParent != null)
                    {
                        kEff.m_kTRS.parent = this.m_kEffectParent;
                        kEff.m_kTRS.localPosition = this.m_vec3Pos;
                        kEff.m_kTRS.forward = this.m_vec3Dir;
                        kEff.Play();
                    }
                };
                this.m_pEffect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)kParabolaEffect.effectId);
                this.m_pEffect.LoadResByType(load_finish);
            }
        }
        /* update
         * fIntervalTime 距离上一帧的间隔时间(逻辑时间，非Unity游戏时间)
         * 默认是每帧更新一次轨迹参数
         * 注意，改帧率可以实现预先烘焙轨迹参数优化运行时性能开销
         */
        protected override void OnChange(float fIntervalTime)
        {
            base.OnChange(fIntervalTime);
            if (!this.IsDelayEnd)
            {
                DoParabola(fIntervalTime);
            }
        }
        //更新end
        protected override void DoChange()
        {
            if (null != this.m_pEffect)
            {
                this.m_pEffect.Stop();
                this.m_pEffect.Release(true);
                this.m_pEffect = null;
            }
            if (null != this.m_kTrans)
            {
                this.m_kTrans.localPosition = this.m_vec3Pos;
                this.m_kTrans.forward = this.m_vec3Dir;
            }
        }
        private void DoParabola(float fIntervalTime)
        {
            float vecSpeed = this._vSpeed;
            // `_vSpeed` is overwritten every tick and becomes the current vertical speed, so a
            // later flight only starts from the configured value once ParseTrajectoryParam has
            // reloaded it.
            this._vSpeed = vecSpeed - this._vAccel * fIntervalTime;
            //垂直位移
            float y = (this._vSpeed + vecSpeed) * fIntervalTime / 2;
            //水平位移
            float dis = this._hSpeed * fIntervalTime;
            this.m_vec3Pos.y += y;
            // Only the x and z of `m_vec3Dir` scale the horizontal step, so the arc advances along
            // that direction in the XZ plane.
            this.m_vec3Pos.x += dis * this.m_vec3Dir.x;
            this.m_vec3Pos.z += dis * this.m_vec3Dir.z;
            
            if (null != this.m_pEffect
                && null != this.m_pEffect.m_kTRS)
            {
                this.m_pEffect.m_kTRS.localPosition = this.m_vec3Pos;
            }
        }
    }
}
