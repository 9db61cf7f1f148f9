/*
 * The skill controller of one entity (EntityBase.SkillCtrl). It keeps one Skill per skill id, runs
 * the current skill, its bullets and its blinks through SkillExecutorEx, steps the caster's turn
 * events through TurnCtrl and its blinks through BlinkCtrl, and counts the skill cooldowns down.
 * Update takes its own clock (Time.time since the last call or InitTick), so a second call within
 * one frame does nothing. UseSkill runs a local cast; SyncSkill, SyncBullet and SyncBlink replay
 * another client's cast, shot or blink. CanUseSkill asks the running skill's break state.
 *
 * Who settles a hit: the client with the say (a scene that is not synced, or the judge of a synced
 * one) settles it through SkillSettle; the player of a synced scene who is not the judge sends it to
 * the judge (C2S_Scene_Skill_impact), who settles it in JudgeDamage. In a synced scene the local
 * player's shots and blinks go out as ProtoRequest broadcasts (the judge sends those of the
 * entities it runs), and summons are made by the judge (JudgeSummon for the players' requests).
 */
using System.Collections.Generic;
using UnityEngine;
using Buff;

namespace Engine
{
    public class SkillCtrl
    {
        public delegate void ON_CD_BEGIN(int id, int pos, float time);

        EntityBase _caster;
        SkillExecutorEx _executor = new SkillExecutorEx();
        BlinkCtrl _blinkCtrl = new BlinkCtrl();
        TurnCtrl _turnCtrl = new TurnCtrl();
        SkillProgress _blinkOwner;
        Dictionary<int, Skill> _skillDic = new Dictionary<int, Skill>();
        Dictionary<int, float> _cdDic = new Dictionary<int, float>();
        List<int> _cdKeys = new List<int>();
        Skill _curSkill;
        ON_CD_BEGIN _fnCDBegin;
        float _lastTime;

        public void Init(EntityBase caster)
        {
            _caster = caster;
            _executor.Init(caster);
            _blinkCtrl.Init(caster);
            _turnCtrl.Init(caster);
            _lastTime = Time.time;
        }

        public void InitTick()
        {
            _lastTime = Time.time;
        }

        public void SetCDBeginCallBack(ON_CD_BEGIN fnCDBegin)
        {
            _fnCDBegin = fnCDBegin;
        }

        public void Update()
        {
            float now = Time.time;
            float elapsedTime = now - _lastTime;
            _lastTime = now;
            if (elapsedTime <= 0.0f)
            {
                return;
            }
            UpdateCD(elapsedTime);
            _executor.Update(elapsedTime);
            _turnCtrl.Update(elapsedTime);
            if (_curSkill != null && !_curSkill.executed)
            {
                _curSkill = null;
            }
        }

        public void Dispose()
        {
            BreakSkill();
            _executor.Dispose();
            _cdDic.Clear();
            _lastTime = Time.time;
        }

        public Skill GetSkill(int id)
        {
            return _skillDic.GetValue(id);
        }

        Skill GetOrCreateSkill(SkillInfo info)
        {
            Skill skill = _skillDic.GetValue(info.id);
            if (skill == null)
            {
                skill = new Skill(this, _caster, info);
                _skillDic[info.id] = skill;
            }
            return skill;
        }

        public void UseSkill(int id, int lv, int camp, EntityBase target, Vector3? preBeginPos, Vector3? preBeginDir, Vector3? preEndPos, int comboId)
        {
            SkillInfo info = DataEntry.skillsModel.GetSkillInfo(id);
            if (info == null)
            {
                return;
            }
            Skill skill = GetOrCreateSkill(info);
            _executor.UseSkill(skill, target);
            _curSkill = skill;
            skill.Begin(lv, camp, preBeginPos, preBeginDir, preEndPos, 0.0f);
        }

        /// <summary>
        /// time is the server tick at which the other client cast the skill.
        /// </summary>
        public void SyncSkill(int id, int lv, int camp, EntityBase target, Vector3? preBeginPos, Vector3? preBeginDir, Vector3? preEndPos, float time, int comboId)
        {
            SkillInfo info = DataEntry.skillsModel.GetSkillInfo(id);
            if (info == null)
            {
                return;
            }
            Skill skill = GetOrCreateSkill(info);
            _executor.SyncSkill(skill, time, target);
            _curSkill = skill;
            skill.Begin(lv, camp, preBeginPos, preBeginDir, preEndPos, Elapsed((int)time));
        }

        public void BreakSkill()
        {
            _executor.BreakSkill();
            _turnCtrl.Deactive();
            _curSkill = null;
        }

        /// <summary>
        /// A running skill gives way when its phase is 替换, never when 不替换, and for 优先一..九 only
        /// to a skill whose 前摇 has a higher priority.
        /// </summary>
        public bool CanUseSkill(SkillInfo skillInfo)
        {
            if (_curSkill == null || !_curSkill.executed)
            {
                return true;
            }
            SKILL_BREAK_STATE cur = _curSkill.GetBreakState();
            if (SKILL_BREAK_STATE.替换 == cur)
            {
                return true;
            }
            if (SKILL_BREAK_STATE.不替换 == cur)
            {
                return false;
            }
            return skillInfo.GetSkillBreakState(SKILL_STATE_TYPE.前摇) > cur;
        }

        #region cooldown

        public bool IsSkillCDCoolDown(int id)
        {
            float time;
            return !_cdDic.TryGetValue(id, out time) || time <= 0.0f;
        }

        public void ResetAllCD()
        {
            _cdDic.Clear();
        }

        public void BeginCD(SkillInfo info, int lv)
        {
            float time = info.GetCD(lv) * _caster.GetSkillCDRate(info.skillType);
            if (time <= 0.0f)
            {
                return;
            }
            _cdDic[info.id] = time;
            if (_fnCDBegin != null)
            {
                _fnCDBegin(info.id, GetSkillPos(info.id), time);
            }
        }

        // The skill slot of the main role's current weapon side, or -1 when the skill has none.
        int GetSkillPos(int id)
        {
            Dictionary<int, int> slots = DataEntry.skillRoleModel.GetRoleEposSkillList(DataEntry.roleModel.ProtoId, DataEntry.roleModel.Epos);
            if (slots != null)
            {
                foreach (KeyValuePair<int, int> pair in slots)
                {
                    if (pair.Value == id)
                    {
                        return pair.Key;
                    }
                }
            }
            return -1;
        }

        void UpdateCD(float elapsedTime)
        {
            if (_cdDic.Count == 0)
            {
                return;
            }
            _cdKeys.Clear();
            _cdKeys.AddRange(_cdDic.Keys);
            for (int i = 0; i < _cdKeys.Count; i++)
            {
                float time = _cdDic[_cdKeys[i]] - elapsedTime;
                if (time <= 0.0f)
                {
                    _cdDic.Remove(_cdKeys[i]);
                }
                else
                {
                    _cdDic[_cdKeys[i]] = time;
                }
            }
        }

        #endregion

        #region judge and sync

        /// <summary>
        /// The judge settles a hit that another player's client reports, with that player's attributes.
        /// </summary>
        public void JudgeDamage(int skillId, int lv, int groupId, Vector3 src, Vector3 pos, Vector3 dir, EntityBase target, float[] attrs)
        {
            List<BaseSkillEvent> group;
            if (SkillUtils.GetGroupEvent(DataEntry.skillsModel.GetSkillInfo(skillId), groupId, out group) == null)
            {
                return;
            }
            Settle(_caster, _caster.camp, attrs, group, lv, target, src, pos, dir);
        }

        /// <summary>
        /// A player's summon request: only the judge makes the summoned object.
        /// </summary>
        public void JudgeSummon(int skillId, int lv, int groupId, Vector3 pos, Vector3 dir, int tick)
        {
            List<BaseSkillEvent> group;
            SkillEventSummon evt = SkillUtils.GetGroupEvent(DataEntry.skillsModel.GetSkillInfo(skillId), groupId, out group) as SkillEventSummon;
            if (evt == null || !IsAuthority() || _caster.Scene == null)
            {
                return;
            }
            _caster.Scene.DoSummon(_caster, evt.objType, evt.objId, pos, dir, evt.GetLifeTime(lv), evt.GetAttrRate(lv));
        }

        public void SyncBullet(int skillId, int lv, int groupId, int camp, EntityBase target, Vector3 pos, Vector3 dir, float range, int tick)
        {
            SkillInfo info = DataEntry.skillsModel.GetSkillInfo(skillId);
            List<BaseSkillEvent> group;
            SkillEventBullet evt = SkillUtils.GetGroupEvent(info, groupId, out group) as SkillEventBullet;
            if (evt == null)
            {
                return;
            }
            SkillProgress sp = SkillProgressCtrl.Instance.Fetch();
            sp.InitBullet(SyncCast(info, lv, camp, target, dir), groupId, evt, group, true, pos, dir, range, Elapsed(tick));
            _executor.AddBulletProgress(sp);
        }

        public void SyncBlink(int skillId, int lv, int groupId, int camp, Vector3 dir, Vector3 pos, int tick)
        {
            SkillInfo info = DataEntry.skillsModel.GetSkillInfo(skillId);
            List<BaseSkillEvent> group;
            SkillEventBlink evt = SkillUtils.GetGroupEvent(info, groupId, out group) as SkillEventBlink;
            if (evt == null || _caster.gameObject == null)
            {
                return;
            }
            SkillProgress sp = SkillProgressCtrl.Instance.Fetch();
            sp.InitBlink(SyncCast(info, lv, camp, null, dir), groupId, evt, group, dir, pos, UtilsExtends.DistanceOnXZ(_caster.position, pos), Elapsed(tick));
            _executor.AddBlinkProgress(sp);
        }

        SkillCastData SyncCast(SkillInfo info, int lv, int camp, EntityBase target, Vector3 dir)
        {
            SkillCastData cast = new SkillCastData();
            cast.ctrl = this;
            cast.caster = _caster;
            cast.casterId = _caster.gid;
            cast.info = info;
            cast.skillId = info.id;
            cast.skillLv = lv;
            cast.camp = camp;
            cast.target = target;
            cast.isSync = true;
            cast.castDir = dir;
            return cast;
        }

        static float Elapsed(int tick)
        {
            return Mathf.Max(0.0f, TimeManager.Instance.GetDiffTime(tick));
        }

        #endregion

        #region progresses

        public TurnCtrl turnCtrl
        {
            get { return _turnCtrl; }
        }

        public void AddBullet(SkillProgress sp)
        {
            _executor.AddBulletProgress(sp);
        }

        public void AddBlink(SkillProgress sp)
        {
            _executor.AddBlinkProgress(sp);
        }

        /// <summary>
        /// The caster has one BlinkCtrl: a new blink takes it over, and the progress of the one it
        /// cut short learns that at its next update.
        /// </summary>
        public void StartBlink(SkillProgress sp, SkillCastData cast, SkillEventBlink evt, Vector3 dir, Vector3 targetPos, float range, SkillProgress.ON_HIT fnOnHit, float time)
        {
            _blinkOwner = sp;
            _blinkCtrl.Active(evt, cast.camp, cast.skillId, cast.skillLv, _caster.position, dir, targetPos, range, fnOnHit, time, cast.isSync);
        }

        public bool UpdateBlink(SkillProgress sp, float elapsedTime)
        {
            if (_blinkOwner != sp)
            {
                return false;
            }
            _blinkCtrl.Update(elapsedTime);
            return true;
        }

        public void StopBlink(SkillProgress sp)
        {
            if (_blinkOwner == sp)
            {
                _blinkOwner = null;
                _blinkCtrl.Deactive();
            }
        }

        #endregion

        #region settle and network

        /// <summary>
        /// True where this client settles hits, buffs and summons: no synced scene, or its judge.
        /// </summary>
        public static bool IsAuthority()
        {
            SceneBase scene = SceneController.Instance.CurrentScene;
            return scene == null || !scene.ExactSync || EntityMainRole.Instance.IsJudge;
        }

        static bool IsSyncScene()
        {
            SceneBase scene = SceneController.Instance.CurrentScene;
            return scene != null && scene.ExactSync;
        }

        /// <summary>
        /// Settles a hit with every damage event of the hit's phase; the phase's 命中敌人 buffs go
        /// with the first one, or alone with no damage when the phase has none.
        /// </summary>
        public static void Settle(EntityBase caster, int camp, float[] attrs, List<BaseSkillEvent> groupEvents, int lv, EntityBase target, Vector3 src, Vector3 hitPos, Vector3 hitDir)
        {
            if (target == null)
            {
                return;
            }
            List<SkillBuffData> hitBuffs = new List<SkillBuffData>();
            for (int i = 0; i < groupEvents.Count; i++)
            {
                SkillEventBuff buffEvt = groupEvents[i] as SkillEventBuff;
                if (buffEvt == null)
                {
                    continue;
                }
                for (int j = 0; j < buffEvt.buffs.Count; j++)
                {
                    if (SKILL_BUFF_ADD_TYPE.命中敌人 == buffEvt.buffs[j].type)
                    {
                        hitBuffs.Add(buffEvt.buffs[j]);
                    }
                }
            }
            bool settled = false;
            for (int i = 0; i < groupEvents.Count; i++)
            {
                SkillEventDamage dmg = groupEvents[i] as SkillEventDamage;
                if (dmg == null)
                {
                    continue;
                }
                List<SkillBuffData> buffs = dmg.buffs;
                if (!settled && hitBuffs.Count > 0)
                {
                    buffs = new List<SkillBuffData>(dmg.buffs);
                    buffs.AddRange(hitBuffs);
                }
                settled = true;
                Singleton<SkillSettle>.Instance.Enter(caster, target, camp, attrs, dmg.GetHpFix(lv), dmg.GetHpPercent(lv), dmg.GetHpFactor(lv), buffs, src, hitPos, hitDir, null);
            }
            if (!settled && hitBuffs.Count > 0)
            {
                Singleton<SkillSettle>.Instance.Enter(caster, target, camp, attrs, 0.0f, 0.0f, 0.0f, hitBuffs, src, hitPos, hitDir, null);
            }
        }

        public static void AddBuff(EntityBase caster, EntityBase adder, int id, float rate, float time)
        {
            if (id <= 0 || (rate < 1.0f && Random.Range(0.0f, 1.0f) >= rate))
            {
                return;
            }
            BuffBase buff = BuffMgr.Instance.CreateBuff(id, caster);
            if (buff == null)
            {
                return;
            }
            if (time > 0.0f)
            {
                buff.SetLifeTime(time + Time.time);
            }
            BuffMgr.Instance.AddBuff(adder, buff, true);
        }

        /// <summary>
        /// A summon from a local cast: made here where this client has the say, otherwise the local
        /// player asks for it and the judge makes it.
        /// </summary>
        public static void DoSummon(EntityBase caster, int skillId, int lv, int groupId, SkillEventSummon evt, Vector3 pos, Vector3 dir)
        {
            if (IsAuthority())
            {
                if (caster.Scene != null)
                {
                    caster.Scene.DoSummon(caster, evt.objType, evt.objId, pos, dir, evt.GetLifeTime(lv), evt.GetAttrRate(lv));
                }
            }
            else if (caster == EntityMainRole.Instance)
            {
                ProtoRequest.On_C2S_Scene_Player_skill_summon(skillId, lv, groupId, pos, dir);
            }
        }

        public static void BroadcastBullet(EntityBase caster, int skillId, int lv, int groupId, int camp, EntityBase target, Vector3 pos, Vector3 dir, float range)
        {
            if (!IsSyncScene())
            {
                return;
            }
            if (caster == EntityMainRole.Instance)
            {
                ProtoRequest.BroadcastPlayerSkillBullet(skillId, lv, groupId, camp, target, pos, dir, range);
            }
            else if (EntityMainRole.Instance.IsJudge)
            {
                ProtoRequest.BroadcastOBJSkillBullet(caster.gid, skillId, lv, groupId, camp, target, pos, dir, range);
            }
        }

        public static void BroadcastBlink(EntityBase caster, int skillId, int lv, int groupId, int camp, Vector3 dir, Vector3 endPos)
        {
            if (!IsSyncScene())
            {
                return;
            }
            if (caster == EntityMainRole.Instance)
            {
                ProtoRequest.BroadcastPlayerSkillBlink(SceneController.Instance.CurrentScene.Id(), skillId, lv, groupId, camp, dir, endPos);
            }
            else if (EntityMainRole.Instance.IsJudge)
            {
                ProtoRequest.BroadcastObjSkillBlink(caster.gid, skillId, lv, groupId, camp, dir, endPos);
            }
        }

        /// <summary>
        /// Sends the local player's hit to the judge with the attributes that SceneFight's
        /// S2C_Scene_Skill_impact handler reads back (3 att, 5 crit, 9 poji, 11 anti_block,
        /// 15 crit_dam_inc, 17 dam_inc, 19 pvp, 21 dam_addition).
        /// </summary>
        public static void SendImpact(SkillCastData cast, int groupId, EntityBase target, Vector3 src, Vector3 hitPos, Vector3 hitDir)
        {
            Proto_C2S_Scene_Skill_impact msg = new Proto_C2S_Scene_Skill_impact();
            float[] attrs = cast.attrs;
            msg.gid.Add(target.gid);
            msg.skillId.Add(cast.skillId);
            msg.skillLv.Add((sbyte)cast.skillLv);
            msg.groupId.Add(groupId);
            msg.dircX.Add(hitDir.x);
            msg.dircZ.Add(hitDir.z);
            msg.posX.Add(hitPos.x);
            msg.posY.Add(hitPos.y);
            msg.posZ.Add(hitPos.z);
            msg.srcX.Add(src.x);
            msg.srcY.Add(src.y);
            msg.srcZ.Add(src.z);
            msg.att.Add(attrs[3]);
            msg.crit.Add(attrs[5]);
            msg.poji.Add(attrs[9]);
            msg.anti_block.Add(attrs[11]);
            msg.crit_dam_inc.Add(attrs[15]);
            msg.dam_inc.Add(attrs[17]);
            msg.pvp.Add(attrs[19]);
            msg.dam_addition.Add(attrs[21]);
            NetSocketManager.Instance.SendMessage(msg);
        }

        #endregion
    }
}
