/*
 * Casts skills chosen by AI memory, using two timers on the node. m_skillFreq limits how often
 * memory rethinks the skill and target. After a successful cast, the whole action pauses for the
 * interval listed for that skill. On_Enter fills availableSkillDic from the parallel id and level
 * lists.
 */
using AI;
using UnityEngine;
using System.Collections.Generic;
using EntitySystem.Skill;

namespace AI
{
    /// <summary>
    /// 使用技能
    /// </summary>
    public class Action_UseSkill_Group : BTNode<EntityBase>
    {
        public List<int> m_skillIdList;
        public List<int> m_skillLvList;
        public List<float> m_intervalList;

        public int m_moveStop;

        public float m_skillFreq;
        public int m_skillingType;

        float m_nextSkillTime = 0f;
        float m_nextActiveTime = 0f;
        public override void Init(params object[] list)
        {
            m_skillIdList = (List<int>)list[0];
            m_skillLvList = (List<int>)list[1];
            m_intervalList = (List<float>)list[2];
            m_moveStop = (int)list[3];

            m_skillFreq = (float)list[4];
            m_skillingType = (int)list[5];
        }

        public override bool Run(EntityBase obj)
        {
            float curTime = Time.time;

            // During the pause nothing happens, not even rethinking.
            if (curTime < m_nextActiveTime)
                return true;
                        
            AIMemory memory = obj.GetAIMemory();

            EntityBase curTarget = memory.GetCurTarget();
            if (curTarget != null)
            {
                if (curTime >= m_nextSkillTime)
                {
                    // Example: m_skillFreq 2 allows at most one rethink every 2 seconds, while a
                    // cast is still attempted on every tick in between.
                    m_nextSkillTime = curTime + m_skillFreq;
                    // A zero m_skillingType passes true to ThinkAboutSkillAndTarget.
                    memory.ThinkAboutSkillAndTarget(null, m_skillingType==0);
                }
                
                // The pause starts only when AIUseSkill reports success.
                if (obj.AIUseSkill(m_moveStop == 1))
                    m_nextActiveTime = curTime + GetInActiveTime(memory.curSkillId);
            }

            return true;
        }

        /// <summary>
        /// Looks up the pause for a skill id; an id that is not in the list returns 0, which means
        /// no pause.
        /// </summary>
        float GetInActiveTime(int skillId)
        {
            for (int i = 0; i != m_skillIdList.Count; i++)
            {
                if (skillId == m_skillIdList[i])
                    return m_intervalList[i];
            }
            return 0f;
        }

        public override void On_Enter(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();
            // Entries without a config are skipped, and duplicate ids keep the last level.
            for (int i = 0; i != m_skillIdList.Count; i++)
            {
                int skillId = m_skillIdList[i];
                int skillLv = m_skillLvList[i];
                SkillVo scfg = DataEntry.skillModel.GetSkillConfig(skillId, skillLv);
                if (null == scfg)
                    continue;
                memory.availableSkillDic[skillId] = skillLv;
            }
        }
    }
}
