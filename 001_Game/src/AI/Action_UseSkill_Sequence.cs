/*
 * Cycles through a list of skills. Each skill is cast a set number of times, then the node waits
 * that skill's interval before moving to the next one, wrapping to the first after the last. A
 * three-state machine in m_status drives the cycle. On_Enter registers the listed skills as
 * available.
 */
using UnityEngine;
using System.Collections.Generic;
using EntitySystem.Skill;

namespace AI
{
    /// <summary>
    /// 技能序列
    /// </summary>
    public class Action_UseSkill_Sequence : BTNode<EntityBase>
    {
        public List<int> m_skillIdList;
        public List<int> m_skillLvList;
        public List<float> m_intervalList;
        public List<int> m_repeatNumList;

        public int m_moveStop;

        /// <summary>
        /// 0 waits for m_nextTime, 1 casts, and 2 schedules the wait.
        /// </summary>
        int m_status = 0;
        float m_nextTime = 0f;
        int m_count = 0;
        /// <summary>
        /// Starts at -1, so the first advance selects index 0.
        /// </summary>
        int m_skillIndex = -1;

        public override void Init(params object[] list)
        {
            m_skillIdList = (List<int>)list[0];
            m_skillLvList = (List<int>)list[1];
            m_intervalList = (List<float>)list[2];
            m_repeatNumList = (List<int>)list[3];
            m_moveStop = (int)list[4];
        }

        public override bool Run(EntityBase obj)
        {
            switch (m_status)
            {
                case 0:
                    float curTime = Time.time;
                    if (curTime >= m_nextTime)
                    {
                        m_status = 1;
                        m_count = 0;

                        // The increment happens before the modulo, so with three skills the index
                        // runs 0, 1, 2, 0 and so on. An empty list makes the modulo throw
                        // DivideByZeroException.
                        m_skillIndex = ++m_skillIndex % m_skillIdList.Count;

                        AIMemory memory = obj.GetAIMemory();
                        int skillId = m_skillIdList[m_skillIndex];
                        int skillLv = m_skillLvList[m_skillIndex];
                        memory.SetCurSkill(skillId, skillLv);
                    }
                    break;
                case 1:
                    bool bfind = obj.AIUseSkill(m_moveStop == 1);
                    if (bfind)
                    {
                        // Only successful casts count: a repeat count of 3 needs three successes,
                        // however many ticks fail in between.
                        if (++m_count >= m_repeatNumList[m_skillIndex])
                        {
                            m_status = 2;
                        }
                    }
                    break;
                case 2:
                    // The wait begins on the tick after the last cast and uses the interval of the
                    // skill just finished.
                    m_nextTime = Time.time + m_intervalList[m_skillIndex];
                    m_status = 0;
                    break;
            }
            return true;
        }
        public override void On_Enter(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();
            // Ids without a config are skipped, and the id and level lists must be of equal
            // length.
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
