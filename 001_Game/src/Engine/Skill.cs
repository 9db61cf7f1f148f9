/*
 * One skill of one caster, made once per skill id by SkillCtrl and reused for every cast. spList
 * holds a phase SkillProgress for 前摇, 释放 and 后摇, all advanced together by SkillExecutorEx, so
 * the skill is over when all three are done. Begin starts a cast with a fresh SkillCastData (level,
 * camp, target, preset positions and a copy of the caster's attributes). Entering a phase applies its
 * move, turn and gun-hold states to the caster and starts the cooldown when the phase triggers it;
 * Reset ends the cast and gives the caster its normal states back.
 */
using UnityEngine;

namespace Engine
{
    public class Skill
    {
        public int id;
        public SkillProgress[] spList;
        public bool executed;

        SkillCtrl _ctrl;
        EntityBase _caster;
        SkillInfo _info;
        bool _isSync;
        EntityBase _target;
        SkillCastData _cast;
        bool _stateApplied;
        bool _cdBegun;

        public Skill(SkillCtrl ctrl, EntityBase caster, SkillInfo info)
        {
            _ctrl = ctrl;
            _caster = caster;
            _info = info;
            id = info.id;
            spList = new SkillProgress[SkillUtils.EVENT_PHASES.Length];
            for (int i = 0; i < spList.Length; i++)
            {
                spList[i] = new SkillProgress();
                spList[i].InitPhase(this, SkillUtils.EVENT_PHASES[i]);
            }
        }

        public void SetIsSync(bool isSync)
        {
            _isSync = isSync;
        }

        public void SetTarget(EntityBase target)
        {
            _target = target;
        }

        /// <summary>
        /// time is how far the cast already is when it starts here (a synced cast that arrives late).
        /// </summary>
        public void Begin(int lv, int camp, Vector3? preBeginPos, Vector3? preBeginDir, Vector3? preEndPos, float time)
        {
            SkillCastData cast = new SkillCastData();
            cast.ctrl = _ctrl;
            cast.caster = _caster;
            cast.casterId = _caster.gid;
            cast.info = _info;
            cast.skillId = id;
            cast.skillLv = lv;
            cast.camp = camp;
            cast.target = _target;
            cast.isSync = _isSync;
            cast.preBeginPos = preBeginPos;
            cast.preBeginDir = preBeginDir;
            cast.preEndPos = preEndPos;
            cast.castDir = preBeginDir != null ? preBeginDir.Value : _caster.forward;
            cast.targetInitPos = _target != null ? _target.position : _caster.position;
            _caster.CopyAttrs(cast.attrs);
            _cast = cast;
            _stateApplied = false;
            _cdBegun = false;
            for (int i = 0; i < spList.Length; i++)
            {
                spList[i].Begin(cast, time);
            }
            if (!HasCDPhase())
            {
                BeginCD();
            }
        }

        // A skill whose phases never trigger the cooldown starts it when it is cast.
        bool HasCDPhase()
        {
            for (int i = 0; i < SkillUtils.EVENT_PHASES.Length; i++)
            {
                if (_info.stateDict.GetValue(SkillUtils.EVENT_PHASES[i]).triggerCD)
                {
                    return true;
                }
            }
            return false;
        }

        void BeginCD()
        {
            if (!_cdBegun)
            {
                _cdBegun = true;
                _ctrl.BeginCD(_info, _cast.skillLv);
            }
        }

        public void EnterPhase(SkillStateData data)
        {
            // Only a loaded model has the move and action parts that these states drive.
            if (_caster.IsLoaded)
            {
                _caster.SetMoveEventMode((int)data.moveState);
                _caster.RotationDenyBySkill(SKILL_ROTATE_STATE.不能转向 == data.rotateState);
                _caster.SetGunHoldTypeOnSkilling(data.holdState);
                _stateApplied = true;
            }
            if (data.triggerCD)
            {
                BeginCD();
            }
        }

        /// <summary>
        /// The break state of the phase running now: the last phase entered, or 前摇 before any.
        /// </summary>
        public SKILL_BREAK_STATE GetBreakState()
        {
            for (int i = spList.Length - 1; i >= 0; i--)
            {
                if (spList[i].entered)
                {
                    return _info.GetSkillBreakState(spList[i].phase);
                }
            }
            return _info.GetSkillBreakState(SKILL_STATE_TYPE.前摇);
        }

        public void Reset()
        {
            executed = false;
            for (int i = 0; i < spList.Length; i++)
            {
                spList[i].Reset();
            }
            if (_stateApplied)
            {
                _stateApplied = false;
                _caster.SetMoveEventMode((int)SKILL_MOVE_STATE.正常);
                _caster.RotationDenyBySkill(false);
                _caster.SetGunHoldTypeOnSkilling(SKILL_GUN_HOLD_STATE.普通);
            }
            _target = null;
            _cast = null;
        }
    }
}
