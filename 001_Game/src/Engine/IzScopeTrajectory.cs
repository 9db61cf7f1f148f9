/*
 * Timed area effect. After a configured delay, it follows the shooter's fire point each frame and
 * calls the subclass DoHitTest once per hit interval. When the duration runs out, counted from
 * activation, it plays the end effect, settles an optional blast and deactivates. With stable set
 * to 1 and a shooter present, it deactivates as soon as the shooter cannot shoot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class IzScopeTrajectory : IzBaseTrajectory
    {
        protected float m_fHitTestTick;

        protected float _bombRadius = 0;    // 爆炸半径
        protected float _delay = 0;         // 延时出来的时间
        protected float _duration = 0.0f;   // 持续时间
        protected float _hitInterval = 0.0f;// 检查碰撞的时间间隔
        protected int _stable = 0;          // 自身不会打断

        public IzScopeTrajectory() { }

        protected override void Clear()
        {
            base.Clear();
            m_fHitTestTick = 0;
        }

        protected override void Start()
        {
            base.Start();

            // With no delay, the effect snaps to the fire point and tests hits at once. Otherwise
            // it is parked far off-screen until the delay ends.
            if (IsDelayEnd)
            {
                DoChange();
                DoHitTest();
            }
            else
            {
                if (m_kTrans != null)
                {
                    m_kTrans.position = new Vector3(-999, -999, -999);
                }
            }
        }

        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            _bombRadius = param.bombRadius;
            _delay = param.delay;
            _duration = param.duration;
            _hitInterval = param.hitInterval;
            _stable = param.stable;
        }

        protected override void SetTrajecoryEffect(GameObject kModelGO)
        {
            base.SetTrajecoryEffect(kModelGO);

            // The flight effect can finish loading after Start, so it is parked again here if the
            // delay is still running.
            if (!IsDelayEnd)
            {
                m_kTrans.position = new Vector3(-999, -999, -999);
            }
        }

        protected override void OnChange(float fIntervalTime)
        {
            // A break ends the effect without the end effect or blast.
            if (IsBreak)
            {
                Deactive();
                return;
            }

            // Duration counts from activation and includes the delay. Example: delay 1 and
            // duration 3 leave two seconds of hit tests; with both at 0, Start tests once and the
            // first OnChange ends it.
            if (IsTimeEnd)
            {
                OnHitEnd(m_vec3Pos, m_vec3Dir);
                DoBomb(m_vec3Pos);
                Deactive();
                return;
            }

            if (IsDelayEnd)
            {
                DoChange();
                m_fHitTestTick += fIntervalTime;
                // Any excess time is dropped on reset. Example: an interval of 0.5 with 0.2-second
                // frames tests at 0.6, then counts again from zero. An interval of 0 never repeats
                // the test.
                if (m_fHitTestTick >= _hitInterval && _hitInterval > 0)
                {
                    m_fHitTestTick = 0;
                    DoHitTest();
                }
            }
        }

        protected bool IsBreak
        {
            get { return _stable == 1 && m_kShooter != null && !m_kShooter.CanShoot(); }
        }

        protected bool IsDelayEnd
        {
            get { return Time.time - m_fBegin >= _delay; }
        }

        protected bool IsTimeEnd
        {
            get { return Time.time - m_fBegin >= _duration; }
        }

        protected virtual void DoBomb(Vector3 vec3Pos)
        {
            if (_bombRadius > 0)
            {
                List<EntityBase> listEntity = new List<EntityBase>();
                Singleton<EntityManager>.Instance.FindEntityInSkillCircle(vec3Pos, _bombRadius, ref listEntity, m_iCamp);
                OnBomb(listEntity, vec3Pos);
                OnBombSettle(listEntity, vec3Pos);
            }
        }

        protected virtual void DoHitTest()
        {

        }

        protected virtual void DoChange()
        {
            // With a fire point set, position follows that point. Direction follows the shooter
            // when dirType is 1, otherwise the point.
            if (m_kShooter != null && m_iPointId != 0)
            {
                Transform kSkillPoint = m_kShooter.GetSkillFireTrans(m_iPointId);
                m_vec3Pos = kSkillPoint.position;
                m_vec3Dir = m_iDirType == 1 ? m_kShooter.forward : kSkillPoint.forward;
            }

            if (m_kTrans != null)
            {
                m_kTrans.localPosition = m_vec3Pos;
                m_kTrans.forward = m_vec3Dir;
            }
        }
    }
}
