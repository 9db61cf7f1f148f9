/*
 * Pooled area effect that, once activated, repeatedly asks EntityManager for the entities inside a
 * shape around a position and reports each one through the ON_HIT callback. Active stores the
 * skill context and runs Update at once. Each Update advances a timer, re-anchors the area to the
 * caster or fire point when the event allows it, and runs a hit test whenever the event's interval
 * passes. After the skill level's count of tests, a final callback with a null target and a true
 * flag signals the end, and the object returns itself to the SkillObjCtrl<AOE> singleton pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class AOE : SkillObj<AOE>
    {
        /// <summary>
        /// Holds the shape, size, timing and effect settings; it is set in Active and nulled on
        /// Deactive, which is why Update returns early once deactivated.
        /// </summary>
        SkillEventAOE _aoeEvt;
        Transform _firePoint;
        /***通用技能参数***/
        int _casterId;
        int _camp;
        int _skillId;
        int _skillLv;
        //技能自由变换数据
        Vector3 _pos;
        Vector3 _dir;
        //需要累加的数据
        float _total;
        /// <summary>
        /// _count is the number of tests run so far, compared against _total; _time
        /// accumulates seconds since the last test.
        /// </summary>
        float _count;
        float _time;
        SkillProgress.ON_HIT _fnOnHit;

        public AOE()
        {
        }

        public void Active(SkillEventAOE evt, int casterId, int camp, int skillId, int skillLv, Vector3 pos, Vector3 dir, Transform firePoint, SkillProgress.ON_HIT fnOnHit)
        {
            // Ignored while already active, so a running area keeps its original context.
            if (SKILL_OBJ_STATE.ACTIVE == _state)
            {
                return;
            }
            _state = SKILL_OBJ_STATE.ACTIVE;
            _aoeEvt = evt;
            _casterId = casterId;
            _camp = camp;
            _skillId = skillId;
            _skillLv = skillLv;
            _firePoint = firePoint;
            _fnOnHit = fnOnHit;
            _pos = pos;
            _dir = dir;

            _total = _aoeEvt.GetEventTimes(skillLv);
            _count = 0;
            // Starts at a large value so that, for any interval below it, the first Update fires a
            // test at once: with interval 0.5, 10000 > 0.5, so the test runs inside Active's
            // Update(0) and _time restarts at 0.
            _time = 10000;

            Update(0.0f);
        }
        public override void Deactive()
        {
            if (SKILL_OBJ_STATE.DEACTIVE == _state)
            {
                return;
            }
            _state = SKILL_OBJ_STATE.DEACTIVE;
            // Event, transform and callback references are dropped before the instance goes back
            // to the pool, so a reused AOE cannot call a previous skill's handler.
            Clear();
            Singleton<SkillObjCtrl<AOE>>.Instance.Reclaim(this);
        }
        void Clear()
        {
            _aoeEvt = null;
            _firePoint = null;
            _fnOnHit = null;
        }
        public override void Update(float elapsedTime)
        {
            if (SKILL_OBJ_STATE.DEACTIVE == _state)
            {
                return;
            }
            // The end check runs before the timing step. With times 3 there are three tests on
            // successive intervals, then one more Update that sends the final null-target callback
            // with true and deactivates.
            if (_count >= _total)
            {
                _fnOnHit.Invoke(null, _pos, _pos, _dir, 0, true);
                Deactive();
                return;
            }
            _time += elapsedTime;
            // A moving area re-anchors every frame, not only on test frames, so the next test uses
            // the current position.
            if (_aoeEvt.canMove)
            {
                UpdatePos();
            }
            if (_time > _aoeEvt.interval)
            {
                // Resetting to zero instead of subtracting the interval drops any excess time, so
                // each test can land up to a frame later than a strict schedule.
                _time = 0.0f;
                _count++;
                aoeTest();
            }
        }

        /// <summary>
        /// Recomputes _pos and _dir from the live caster or fire point according to posType. If the
        /// caster is gone, the last stored values are kept and the offset is still added.
        /// </summary>
        void UpdatePos()
        {
            EntityBase caster = null;
            switch (_aoeEvt.posType)
            {
                case SKILL_AOE_POS_TYPE.自己中心:
                    caster = EntityManager.Instance.GetEntity(_casterId);
                    if (caster != null)
                    {
                        _pos = caster.centerPos;
                        _dir = caster.forward;
                    }
                    // The offset is scaled per axis by the facing, not rotated. Facing (0,0,1)
                    // with offset (2,1,3) adds (0,1,3), while facing (1,0,0) adds (2,1,0).
                    _pos += new Vector3(_dir.x * _aoeEvt.posOffset.x, _aoeEvt.posOffset.y, _dir.z * _aoeEvt.posOffset.z);
                    break;
                case SKILL_AOE_POS_TYPE.自己位置:
                    caster = EntityManager.Instance.GetEntity(_casterId);
                    if (caster != null)
                    {
                        _pos = caster.position;
                        _dir = caster.forward;
                    }
                    _pos += new Vector3(_dir.x * _aoeEvt.posOffset.x, _aoeEvt.posOffset.y, _dir.z * _aoeEvt.posOffset.z);
                    break;
                // The fire point supplies position and facing, but the height is taken from the
                // caster's position. Unity's bool check also treats a destroyed transform as
                // absent.
                case SKILL_AOE_POS_TYPE.FirePoint:
                    caster = EntityManager.Instance.GetEntity(_casterId);
                    if (_firePoint)
                    {
                        _pos = _firePoint.position;
                        _dir = _firePoint.forward;
                    }
                    if (caster != null)
                    {
                        _pos.y = caster.position.y;
                    }
                    _pos += new Vector3(_dir.x * _aoeEvt.posOffset.x, _aoeEvt.posOffset.y, _dir.z * _aoeEvt.posOffset.z);
                    break;
                // These types leave the area where Active placed it.
                case SKILL_AOE_POS_TYPE.终点位置:
                    break;
                case SKILL_AOE_POS_TYPE.命中位置:
                    break;
            }
        }

        /// <summary>
        /// Fills the list with the shape query that matches aoeType, passing hitType and the
        /// caster's camp. An unmatched type leaves the list empty, so nothing is hit.
        /// </summary>
        void aoeTest()
        {
            List<EntityBase> list = new List<EntityBase>();
            if (SKILL_AOE_TYPE.圆形 == _aoeEvt.aoeType)
            {
                EntityManager.Instance.FindEntityInSkillCircle(_pos, _aoeEvt.aoeLength, _aoeEvt.aoeHeight, ref list, _aoeEvt.hitType, _camp);
            }
            else if (SKILL_AOE_TYPE.扇形 == _aoeEvt.aoeType)
            {
                EntityManager.Instance.FindEntityInSkillSector(_pos, _dir, _aoeEvt.aoeWidth, _aoeEvt.aoeLength, _aoeEvt.aoeHeight, ref list, _aoeEvt.hitType, _camp);
            }
            else if (SKILL_AOE_TYPE.矩形 == _aoeEvt.aoeType)
            {
                EntityManager.Instance.FindEntityInSkillRect(_pos, _dir, _aoeEvt.aoeLength, _aoeEvt.aoeWidth, _aoeEvt.aoeHeight, ref list, _aoeEvt.hitType, _camp);
            }
            else if (SKILL_AOE_TYPE.射线 == _aoeEvt.aoeType)
            {
                EntityManager.Instance.FindEntityInSkillRay(_pos, _dir, _aoeEvt.aoeLength, ref list, _aoeEvt.hitType, _camp);
            }
            if (list.Count > 0)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    EntityBase target = list[j];
                    // The hit direction runs from the area centre to the target on the horizontal
                    // plane. A target exactly at the centre gets the reverse of its own facing
                    // instead of a zero vector.
                    Vector3 hitDir = UtilsExtends.DirOnXZ(_pos, target.position);
                    if (hitDir.Equals(Vector3.zero))
                    {
                        hitDir = -target.forward;
                    }
                    // Machine bodies get the machine hit effect; every other body type gets the
                    // flesh one.
                    int effect = EntityBase.BODY_TYPE.MACHINE == target.bodyType ? _aoeEvt.effectHitMachine : _aoeEvt.effectHitFlesh;
                    _fnOnHit.Invoke(target, _pos, target.centerPos, hitDir, effect, false);
                }
            }
        }
    }

    /// <summary>
    /// Empty subclass that gives the AOE pool a named type; all behaviour comes from
    /// SkillObjCtrl&lt;AOE&gt;.
    /// </summary>
    public class AOECtrl : SkillObjCtrl<AOE>
    {
    }
}
