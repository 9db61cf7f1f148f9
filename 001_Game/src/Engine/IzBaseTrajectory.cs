/*
 * Base class for pooled skill projectiles and area effects. An instance is taken from
 * IzTrajectoryCache, configured through the Set methods, and started with Active or SyncActive;
 * either one links it into IzTrajectoryManager's list and then calls Start. The manager calls
 * OnUpdate each frame, and OnUpdate turns real elapsed time into an interval for the subclass hook
 * OnChange. Subclasses decide when hits happen and call the shared effect and settlement helpers,
 * but settlement is skipped for server-synced instances. Deactive unlinks the instance and Clear
 * drops its references; Release can also hand it back to the cache for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class IzBaseTrajectory
    {
        /// <summary>
        /// Reset, Active, SyncActive, Deactive and OnUpdate all branch on these two states.
        /// </summary>
        protected enum STATE : int
        {
            ACTIVE = 0,
            DEACTIVE,
        }

        /// <summary>
        /// Each subclass constructor sets this value and the type property exposes it.
        /// IzTrajectoryCache uses it as the pool key, so an instance goes back to the pool it came
        /// from.
        /// </summary>
        protected int m_iType;
        protected STATE m_eState;
        protected SkillTrajectoryVo m_kTrajectoryConfig;

        protected int m_iSkillId;
        protected int m_iSkillLv;
        protected int m_iGroupId;
        /// <summary>
        /// These are copied from the flight effect config in SetTrajectoryConfig. IzScopeTrajectory
        /// uses them to follow a fire point on the shooter.
        /// </summary>
        protected int m_iPointId;
        protected int m_iDirType;

        /// <summary>
        /// LoadTrajectoryEffect creates this flight effect and Clear stops and releases it. m_kGO
        /// and m_kTrans point at the effect's loaded object.
        /// </summary>
        protected IzCommonEffect m_kEffect;
        protected GameObject m_kGO;
        protected Transform m_kTrans;
        /// <summary>
        /// Parent of every effect this object spawns. Positions given to those effects are local to
        /// it.
        /// </summary>
        protected Transform m_kEffectParent;

        protected Vector3 m_vec3Pos;
        protected Vector3 m_vec3Dir;
        protected int m_iCamp;

        protected EntityBase m_kShooter;
        protected EntityBase m_kTarget;
        /// <summary>
        /// Null means no target point has been given yet. Start shows the warning effect only when
        /// a point is set, and NeedTargetPos fills in a default.
        /// </summary>
        protected Vector3? m_vec3Target;

        /// <summary>
        /// True after SyncActive. OnHitSettle and OnBombSettle then return without settling, while
        /// effects still play.
        /// </summary>
        private bool m_bSync;

        /// <summary>
        /// m_fBegin is the activation time, backdated for synced starts. m_fTick is the time of the
        /// last OnUpdate and is used to compute the next interval.
        /// </summary>
        protected float m_fBegin;
        protected float m_fTick;

        /// 双向链表
        public IzBaseTrajectory m_kPre;
        /// <summary>
        /// Only IzTrajectoryManager writes these links. They stay intact after Deactive until the
        /// manager's next Update, so a walk over the list can continue past a removed node.
        /// </summary>
        public IzBaseTrajectory m_kNext;

        public IzBaseTrajectory()
        {
            // Starting inactive lets IzTrajectoryCache call Reset on a freshly created object
            // without hitting the error path.
            m_eState = STATE.DEACTIVE;
        }

        /// 构造技能抛体
        public static IzBaseTrajectory Creator<T>() where T : IzBaseTrajectory, new()
        {
            // The cache uses this as a method group for its creator delegates; each call builds
            // one new T.
            return Activator.CreateInstance<T>();
        }

        /// 重置
        public void Reset()
        {
            // Only inactive objects can be reset, so a pooled instance must be deactivated before
            // it is handed out again.
            if (m_eState != STATE.DEACTIVE)
            {
                XDebug.singleton.AddErrorLog("技能抛体Reset时，当前技能抛体还处于激活状态");
                return;
            }

            Default();
        }

        /// 激活
        public void Active()
        {
            // A second Active only logs an error; the running instance keeps its original start
            // time.
            if (m_eState == STATE.ACTIVE)
            {
                XDebug.singleton.AddErrorLog("多次激活技能抛体");
                return;
            }

            // m_fBegin is set before Start because subclasses such as IzScopeTrajectory measure
            // their delay from it inside Start.
            m_eState = STATE.ACTIVE;
            m_bSync = false;
            m_fBegin = Time.time;
            m_fTick = m_fBegin;
            Singleton<IzTrajectoryManager>.Instance.AddToActiveList(this);
            Start();
        }

        /// 激活（服务器同步激活）
        public void SyncActive(float fTime)
        {
            // Unlike Active, a repeated synced activation returns silently.
            if (m_eState == STATE.ACTIVE)
            {
                return;
            }

            m_eState = STATE.ACTIVE;

            m_bSync = true;
            // Backdates the start by the server time that has passed since fTime; the difference
            // is divided by 1000 to get seconds. Example: ServerTick 5000 and fTime 4500 give
            // m_fBegin = Time.time - 0.5, so delay and duration checks treat the effect as already
            // half a second old.
            m_fBegin = Time.time - ((Singleton<TimeManager>.Instance.ServerTick - fTime) / 1000.0f);
            // m_fTick also starts at the backdated time, so the first OnUpdate interval includes
            // that lag.
            m_fTick = m_fBegin;
            Singleton<IzTrajectoryManager>.Instance.AddToActiveList(this);
            Start();
        }

        /// 关闭
        public void Deactive()
        {
            if (m_eState == STATE.DEACTIVE)
            {
                XDebug.singleton.AddErrorLog("技能抛体多次Deactive");
                return;
            }

            // RemoveFromActiveList only queues the unlink, so the manager can keep walking past
            // this node in its current pass.
            m_eState = STATE.DEACTIVE;
            Singleton<IzTrajectoryManager>.Instance.RemoveFromActiveList(this);
            Clear();
        }

        /// 默认
        protected virtual void Default()
        {

        }

        protected virtual void Start()
        {
            // The warning effect marks the target point and appears only if a target was set
            // before activation.
            if (m_vec3Target != null)
            {
                LoadEffectAndSound(m_kTrajectoryConfig.warnEffect, m_vec3Target.Value, m_vec3Dir);
            }

            // The flight effect loads asynchronously and is placed in its load callback.
            LoadTrajectoryEffect(m_kTrajectoryConfig.trajectoryEffect);
        }

        protected virtual void Clear()
        {
            // m_kGO is the effect's own object, so Clear only drops references to it and does not
            // destroy it.
            if (m_kEffect != null)
            {
                m_kEffect.Stop();
                m_kEffect.Release();
            }

            if (m_kTrans != null)
            {
                m_kTrans = null;
            }

            if (m_kGO != null)
            {
                m_kGO = null;
            }

            m_kEffect = null;
            m_kShooter = null;
            m_kTarget = null;
            m_vec3Target = null;
            m_kEffectParent = null;
            // The config is dropped, so SetTrajectoryConfig must be called again before the next
            // Active, because Start reads it.
            m_kTrajectoryConfig = null;

            m_bSync = false;

            // Position, direction, camp and timestamps are not reset here; they keep their last
            // values until they are set again.
            m_iSkillId = 0;
            m_iSkillLv = 0;
            m_iGroupId = 0;
            m_iPointId = 0;
            m_iDirType = 0;
        }

        public void Release(bool bCache = true)
        {
            // Deactive runs first so the object is unlinked and cleared before it enters the pool.
            // If the object was already inactive, Deactive only logs an error and the object is
            // still reclaimed.
            Deactive();

            if (bCache)
            {
                Singleton<IzTrajectoryCache>.Instance.Reclaim(this);
            }
        }
        /// 更新
        public void OnUpdate(float fIntervalTime)
        {
            // Inactive objects can stay linked until the manager's next Update, so they are
            // skipped here.
            if (m_eState == STATE.DEACTIVE)
            {
                return;
            }

            // The interval passed in is replaced by real time since the last tick. Example:
            // m_fTick 10.00 and Time.time 10.05 give OnChange an interval of 0.05.
            fIntervalTime = Time.time - m_fTick;
            m_fTick = Time.time;
            OnChange(fIntervalTime);
        }

        protected virtual void OnChange(float fIntervalTime)
        {

        }

        /// 没有目标点时候的处理
        protected void NeedTargetPos(float range)
        {
            // A target that is already set is kept.
            if (m_vec3Target != null)
            {
                return;
            }

            if (m_kShooter != null)
            {
                // Example: a shooter at (0,0,0) facing +z with range 5 gives a target of (0,0,5).
                // Without a shooter, the current position is used.
                m_vec3Target = m_kShooter.position;
                m_vec3Target += range * m_kShooter.forward.normalized;
            }
            else
            {
                m_vec3Target = m_vec3Pos;
            }
        }

        /// 碰到墙壁
        protected virtual bool IsHitWall(GameObject kGO)
        {
            if (kGO != null && kGO.CompareTag("Wall"))
            {
                return true;
            }

            return false;
        }

        /// 着陆
        protected virtual bool IsHitGround(GameObject kGO)
        {
            if (kGO != null && kGO.CompareTag("Ground"))
            {
                return true;
            }

            return false;
        }

        /// 碰到目标
        protected virtual bool IsHitTarget(EntityBase kTarget, int iCamp)
        {
            // A hit needs a living entity from a camp other than iCamp.
            if (kTarget != null && !kTarget.isDead && iCamp != kTarget.camp)
            {
                return true;
            }

            return false;
        }

        /// 碰到墙壁
        protected virtual void OnHitWall(GameObject kWall, Vector3 vec3HitPos, Vector3 vec3HitDir, object obj = null)
        {
            // Each hit hook only plays its configured effect and sound; subclasses override the
            // hooks to add behaviour.
            LoadEffectAndSound(m_kTrajectoryConfig.hitWallEffect, vec3HitPos, vec3HitDir);
        }

        /// 碰到目标
        protected virtual void OnHitTarget(EntityBase kEntity, Vector3 vec3HitPos, Vector3 vec3HitDir, object obj = null)
        {
            LoadEffectAndSound(m_kTrajectoryConfig.hitSteelEffect, vec3HitPos, vec3HitDir);
        }

        /// 碰撞结束
        protected virtual void OnHitEnd(Vector3 vec3HitPos, Vector3 vec3HitDir, object obj = null)
        {
            LoadEffectAndSound(m_kTrajectoryConfig.hitEndEffect, vec3HitPos, vec3HitDir);
        }

        /// 爆炸处理
        protected virtual void OnBomb(List<EntityBase> listEntity, Vector3 vec3BombPos, object obj = null)
        {
            LoadEffectAndSound(m_kTrajectoryConfig.bombEffect, vec3BombPos, m_vec3Dir);

            for (int i = 0; i < listEntity.Count; i++)
            {
                EntityBase entity = listEntity[i];
                Vector3 vec3Target = entity.centerPos;
                // XZ-plane direction from the blast to each entity, used for both the per-target
                // effect and the link effect.
                Vector3 vec3TargetDir = vec3BombPos.DirOnXZ(entity.centerPos);
                LoadEffectAndSound(m_kTrajectoryConfig.bombTargetEffect, vec3Target, vec3TargetDir);

                float fDist = vec3BombPos.DistanceOnXZ(vec3Target);
                // The link effect sits at the blast point and is stretched along its local z by
                // the XZ distance. Example: an entity 3 units away gives a scale of (1,1,3).
                Vector3 vec3Scale = new Vector3(1.0f, 1.0f, fDist);
                LoadEffectAndSound(m_kTrajectoryConfig.bombLinkEffect, vec3BombPos, vec3TargetDir, vec3Scale);
            }
        }

        /// 碰到目标结算
        protected void OnHitSettle(EntityBase kEntity, Vector3 vec3HitPos, Vector3 vec3HitDir, object obj = null)
        {
            // Synced instances only show effects; damage and buffs are not settled locally.
            if (m_bSync)
            {
                return;
            }

            // The hp and armor fixed, percent and factor values, plus the hit buff list, go to
            // SkillSettle for this one entity.
            var st = m_kTrajectoryConfig.hitSettle;
            Singleton<SkillSettle>.Instance.Enter(m_kShooter, kEntity, st.hpFix, st.armorFix,
            st.hpPercent, st.armorPercent, st.hpFactor, st.armorFactor, m_kTrajectoryConfig.listHitBuff, vec3HitPos, vec3HitDir);
        }

        /// 爆炸结算
        protected void OnBombSettle(List<EntityBase> listEntity, Vector3 vec3BombPos, object obj = null)
        {
            if (m_bSync)
            {
                return;
            }

            var st = m_kTrajectoryConfig.bombSettle;

            for (int i = 0; i < listEntity.Count; i++)
            {
                EntityBase entity = listEntity[i];
                // The direction is taken from the entity's position rather than its centre, and
                // the blast position is passed on as the hit point.
                Vector3 vec3Target = entity.position;
                Vector3 vec3TargetDir = vec3BombPos.DirOnXZ(vec3Target);
                Singleton<SkillSettle>.Instance.Enter(m_kShooter, entity, st.hpFix, st.armorFix,
                st.hpPercent, st.armorPercent, st.hpFactor, st.armorFactor, m_kTrajectoryConfig.listHitBuff, vec3BombPos, vec3TargetDir);
            }
        }

        protected void LoadEffectAndSound(SkillEffectVo kSkillEffectVo, Vector3 vec3Pos, Vector3 vec3Dir, Vector3? vec3Scale = null)
        {
            // An effect id of zero or less means no visual effect; sound is handled separately
            // below.
            if (kSkillEffectVo.effectId > 0)
            {
                IzCommonEffect effect = null;

                IzCommonEffect.ON_END onEnd = (IzCommonEffect kEff, string strAniName, object kArg) =>
                {
                    // When the effect ends, its scale goes back to one, undoing any stretch
                    // applied for a link effect.
                    kEff.m_kTRS.localScale = Vector3.one;
                };

                IzCommonEffect.ON_LOAD_RES_FINISH onLoadFinish = (IzCommonEffect kEff, bool bSucceed, object kArg) =>
                {
                    // The effect is placed and played only after a successful load and only when
                    // an effect parent is set.
                    if (bSucceed && m_kEffectParent != null)
                    {
                        kEff.m_kTRS.parent = m_kEffectParent;
                        kEff.m_kTRS.localPosition = vec3Pos;

                        // A zero direction keeps the effect's existing facing.
                        if (vec3Dir != Vector3.zero)
                        {
                            kEff.m_kTRS.forward = vec3Dir;
                        }

                        if (vec3Scale != null)
                        {
                            kEff.m_kTRS.localScale = vec3Scale.Value;
                        }

                        if (kSkillEffectVo.effectLifeTime > 0)
                        {
                            kEff.SetNotCacheEffectEndTime(kSkillEffectVo.effectLifeTime);
                        }

                        kEff.Play();
                    }
                };

                // Unlike the flight effect, this effect is not stored on the object, so Clear does
                // not stop it.
                effect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)kSkillEffectVo.effectId);
                effect.LoadResByType(onLoadFinish);
                effect.SetEndCallback(onEnd);
            }

            // Sound plays only when the shooter is an EntityPlayer: at the main camera for the
            // main role, otherwise at the player's own object.
            if (kSkillEffectVo.soundName != null)
            {
                EntityPlayer player = m_kShooter as EntityPlayer;
                if (player != null)
                {
                    if (player is EntityMainRole)
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(kSkillEffectVo.soundName, 1, GameTools.mainCamera.gameObject);
                    }
                    else
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(kSkillEffectVo.soundName, 1, player.gameObject);
                    }
                }
            }
        }

        ///  加载飞行特效
        protected virtual void LoadTrajectoryEffect(SkillEffectVo kTrajectoryEffect)
        {
            IzCommonEffect.ON_LOAD_RES_FINISH onFinish = (IzCommonEffect kEffect, bool bSucceed, object kArg) =>
            {
                // Unlike LoadEffectAndSound, this callback parents and plays the effect whenever
                // loading succeeds, and SetTrajecoryEffect positions it.
                if (bSucceed)
                {
                    kEffect.m_kTRS.parent = m_kEffectParent;
                    SetTrajecoryEffect(kEffect.m_kGO);

                    if (kTrajectoryEffect.effectLifeTime > 0)
                    {
                        kEffect.SetNotCacheEffectEndTime(kTrajectoryEffect.effectLifeTime);
                    }

                    kEffect.Play();
                }
            };

            // Without a positive id, no flight object is created and m_kTrans stays unset;
            // subclasses check for that before moving it.
            if (kTrajectoryEffect.effectId > 0)
            {
                m_kEffect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)kTrajectoryEffect.effectId);
                m_kEffect.LoadResByType(onFinish);
            }
        }

        ///  设置飞行特效
        protected virtual void SetTrajecoryEffect(GameObject kModelGO)
        {
            // Any earlier flight object is destroyed before the new one is adopted.
            if (m_kGO != null)
            {
                UnityEngine.Object.Destroy(m_kGO);
            }

            m_kGO = kModelGO;
            m_kTrans = kModelGO.transform;
            m_kTrans.localPosition = m_vec3Pos;
            m_kTrans.forward = m_vec3Dir;
        }

        /// 设置飞行位置
        public void SetTrajectoryPos(Vector3 vec3Pos)
        {
            m_vec3Pos = vec3Pos;
        }

        /// 设置飞行方向
        public void SetTrajectoryDir(Vector3 vec3Dir)
        {
            m_vec3Dir = vec3Dir.normalized;
        }

        /// 设置攻击对象
        public void SetShooter(EntityBase kShooter)
        {
            // A null shooter is ignored. The camp is copied from the shooter, so SetShooterCamp
            // must come after SetShooter to take effect.
            if (kShooter != null)
            {
                m_kShooter = kShooter;
                m_iCamp = kShooter.camp;
            }
        }

        public void SetShooterCamp(int iCamp)
        {
            m_iCamp = iCamp;
        }

        /// 设置攻击目标
        public void SetTarget(EntityBase kTarget)
        {
            if (kTarget != null)
            {
                m_kTarget = kTarget;
                m_vec3Target = kTarget.position;

                // A target below ground is lifted to y = 0. Example: (2,-1,3) becomes (2,0,3).
                if (m_vec3Target.Value.y < 0)
                {
                    m_vec3Target = new Vector3(m_vec3Target.Value.x, 0, m_vec3Target.Value.z);
                }
            }
        }

        public void SetTarget(Vector3? vec3Target)
        {
            // A point is ignored once an entity target is set, so the entity's position wins
            // whichever of the two calls comes first.
            if (vec3Target != null && m_kTarget == null)
            {
                m_vec3Target = vec3Target;

                if (m_vec3Target.Value.y < 0)
                {
                    m_vec3Target = new Vector3(m_vec3Target.Value.x, 0, m_vec3Target.Value.z);
                }
            }
        }

        /// 设置特效父亲节点, 横版的时候是技能节点(横版需求用排序) , 3D的时候是2DUI
        public void SetEffectParent(Transform kEffectParent)
        {
            m_kEffectParent = kEffectParent;
        }

        /// 设置飞行抛体配置
        public void SetTrajectoryConfig(int skillId, int skillLv, int groupId, SkillTrajectoryVo kTrajectoryConfig)
        {
            // Must run before Active, because Start reads the config for its warning and flight
            // effects.
            m_iSkillId = skillId;
            m_iSkillLv = skillLv;
            m_iGroupId = groupId;
            m_kTrajectoryConfig = kTrajectoryConfig;

            m_iPointId = m_kTrajectoryConfig.trajectoryEffect.pointId;
            m_iDirType = m_kTrajectoryConfig.trajectoryEffect.dirType;

            // Each subclass reads its own fields from the shared parameter block here.
            ParseTrajectoryParam(kTrajectoryConfig.trajectoryParam);
        }

        protected virtual void ParseTrajectoryParam(SkillTrajectoryParam param)
        {

        }

        /// 返回类型
        public int type
        {
            get
            {
                return m_iType;
            }
        }
    }
}
