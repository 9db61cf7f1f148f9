/*
 * Draws a beam that stays attached to the shooter's fire point and stretches along its direction,
 * cut short by the first wall or valid target in its path. Start runs the base start and then a
 * single raycast up to `_range`. The raycast resolves the whole hit at once and stores how far
 * along the range the beam reaches in `m_fScaleZ`. Every OnChange then re-reads the fire transform
 * so the beam follows the shooter, and applies that Z scale to the transform. When the loaded
 * effect reports its end, the effect is collapsed and the trajectory deactivated.
 */
using UnityEngine;

namespace Engine
{
    public class IzCurrentTrajectory : IzBaseTrajectory
    {
        /// <summary>
        /// Fraction of `_range` the beam reaches, and 1 when nothing stops it. For example, a wall
        /// hit at distance 3 with a range of 12 gives 0.25. Clear resets it to 1 so a reused beam
        /// starts at full length.
        /// </summary>
        private float m_fScaleZ = 1f;

        protected float _range = 0;

        public IzCurrentTrajectory()
        {
            this.m_iType = 309;
        }
        // clear when destroy
        protected override void Clear()
        {
            base.Clear();
            this.m_fScaleZ = 1f;
        }
        /* bullet active
         * 初始化轨迹参数：设置起始位置，飞行速度，飞行方向
         * 也是在这里生成实际的弹道对象，主类预先生成的是对strategy的引用，
         * 这样在技能频繁发射时，可以复用之前的弹道对象，减少在堆上开辟内存的开销
         */
        protected override void Start()
        {
            base.Start();
            // The raycast runs once per activation, after base.Start, using the position and
            // direction current at that moment. Hits are never re-tested per frame, even though
            // the beam keeps following the shooter.
            this.RaycastHitTest();
        }
        protected override void LoadTrajectoryEffect(SkillEffectVo kTrajectoryEffect)
        {
            if (kTrajectoryEffect.effectId > 0)
            {
                IzCommonEffect.ON_END end = (IzCommonEffect kEffect, string strAniName, object kArg) => {
                    // Collapsing the effect to zero scale hides it before the trajectory is
                    // deactivated.
                    kEffect.m_kTRS.localScale = Vector3.zero;
                    this.Deactive();
                };
                IzCommonEffect.ON_LOAD_RES_FINISH load_finish = (IzCommonEffect kEffect, bool bSucceed, object kArg) =>
                {
                    if (bSucceed)
                    {
                        // The effect is parented under the effect parent before
                        // SetTrajecoryEffect, which applies the Z scale to its local scale.
                        kEffect.m_kTRS.parent = this.m_kEffectParent ;
                        this.SetTrajecoryEffect(kEffect.m_kGO);
                        if (kTrajectoryEffect.effectLifeTime > 0)
                        {
                            // A lifetime is only set when the config value is positive; otherwise
                            // the effect keeps its own end time.
                            kEffect.SetNotCacheEffectEndTime(kTrajectoryEffect.effectLifeTime);
                        }
                        kEffect.Play();
                    }
                };
                // The two callbacks are attached to the new effect here. `load_finish` runs when
                // the resource load reports back, and `end` runs when the effect ends.
                this.m_kEffect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)kTrajectoryEffect.effectId) ;
                this.m_kEffect.LoadResByType(load_finish) ;
                this.m_kEffect.SetEndCallback(end);
            }
        }
        protected override void SetTrajecoryEffect(GameObject kModelGO)
        {
            base.SetTrajecoryEffect(kModelGO);
            // Keeps only Z scaled, so the beam shortens along its forward axis while width and
            // height stay 1.
            this.m_kEffect.m_kTRS.localScale = new Vector3(1f, 1f, this.m_fScaleZ);
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            this._range = param.range;
        }
        private void RaycastHitTest()
        {
            // The loop treats array order as order along the ray, so the sort decides which hit
            // ends the scan.
            RaycastHit[] hits = Physics.RaycastAll(m_vec3Pos, m_vec3Dir, _range);
            UtilsExtends.RaycastHitArraySortOnDis(hits);
            for (int i = 0; i < hits.Length; ++i)
            {
                RaycastHit hit = hits[i];
                GameObject hitObject = hit.collider.gameObject;
                // A wall ends the scan, so targets behind it are never hit. The beam stops at the
                // wall's distance.
                if (this.IsHitWall(hitObject))
                {
                    this.m_fScaleZ = hit.distance / this._range;
                    this.OnHitWall(hitObject, hit.point, this.m_vec3Dir);
                    break;
                }
                // Hits that are neither a wall nor a valid target are skipped and the scan
                // continues. The first valid target stops the beam, so at most one target is hit.
                EntityBase target = EntityManager.Instance.GetEntityByGameObject(hit.collider.gameObject);
                if (target != null
                    && this.IsHitTarget(target, this.m_iCamp))
                {
                    this.m_fScaleZ = hit.distance / this._range;
                    this.OnHitTarget(target, hit.point, this.m_vec3Dir);
                    this.OnHitSettle(target, hit.point, this.m_vec3Dir);
                    break;
                }
            }
        }
        /* update
         * fIntervalTime 距离上一帧的间隔时间(逻辑时间，非Unity游戏时间)
         * 默认是每帧更新一次轨迹参数
         * 注意，控制帧率可以实现预先烘焙轨迹参数优化运行时性能开销
         */
        protected override void OnChange(float fIntervalTime)
        {
            // The fire transform is re-read every update so the beam moves and turns with the
            // shooter. A `m_iDirType` of 1 aims along the shooter's forward; any other value aims
            // along the fire point's forward.
            Transform kFireTrans = this.m_kShooter.GetSkillFireTrans(this.m_iPointId);
            this.m_vec3Pos = kFireTrans.position ;
            this.m_vec3Dir = this.m_iDirType == 1 ? this.m_kShooter.forward : kFireTrans.forward ;

            this.m_kTrans.localPosition = this.m_vec3Pos;
            this.m_kTrans.forward = this.m_vec3Dir;
            // The Z scale found at Start is reapplied each tick.
            this.m_kTrans.localScale = new Vector3(1f, 1f, this.m_fScaleZ);
        }
        //更新end
    }
}
