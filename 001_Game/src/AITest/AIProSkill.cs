/*
 * Early battle test classes. BattleMgr hands each skill use a fresh id, stores it in a dictionary
 * keyed by that id, and starts it. The skill then chains callbacks: it aims first and plays its
 * action once aiming completes. SkillCaster holds similar fields but has no behaviour yet.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AITest
{
    public class ProSkill
    {
        /// <summary>
        /// This is the key under which BattleMgr stores the instance; it is assigned from
        /// GetNextPid.
        /// </summary>
        public int pid;

        public int skillId;
        public int forceId;
        public int actionId;

        public float beginTime;
        public float endTime;

        public Vector3 beginPos;
        public Vector3 endPos;

        public EntityBase caster;
        public EntityBase target;

        /// <summary>
        /// Starts the callback chain: completing AimAt leads to OnAimDone, which runs DoAction with
        /// actionId, whose completion reaches OnActionDone.
        /// </summary>
        public void Go()
        {
            caster.AimAt(target, ()=>OnAimDone());
        }

        private void OnAimDone()
        {
            caster.DoAction(actionId, (t)=>OnActionDone(t));
        }

        private void OnActionDone(int t)
        {

        }

    }

    public class SkillCaster
    {
        int m_skillId = 0;
        int m_skillLv;
        int m_forceId = 0;
        int m_actionId = 0;

        EntityBase m_caster;
        EntityBase m_target;

        Vector3 m_beginPos;
        Vector3 m_endPos;

        public void Go()
        {
        }

        public void On_AimDone()
        {

        }

        public void On_ActionDone()
        {

        }
    }


    public class BattleMgr
    {
        /// <summary>
        /// Keyed by pid. Dictionary.Add throws on a repeated key, so ids must stay unique.
        /// </summary>
        public Dictionary<int, ProSkill> m_proSkillDic;


        public int m_nextPid;

        public void ObjUseSkill(int skillId, int skillLv, EntityBase caster, EntityBase victim)
        {
            ProSkill proSkill = new ProSkill();
            proSkill.pid = GetNextPid();
            proSkill.skillId = skillId;
            proSkill.caster = caster;
            proSkill.target = victim;
            m_proSkillDic.Add(proSkill.pid, proSkill);
            proSkill.Go();
        }

        public void ObjUseSkill(int skillId, int skillLv, EntityBase caster, Vector3 pos)
        {

        }

        public void DoImpact(int pid, List<EntityBase> victimList)
        {

        }

        public int GetNextPid()
        {
            // Uses post-increment, so it returns the current value and then advances it. Starting
            // from 0, calls yield 0, 1, 2 and so on.
            return m_nextPid++;
        }
    }

}
