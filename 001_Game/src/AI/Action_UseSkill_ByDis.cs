/*
 * Casts one of several skills, chosen by how far away the current target is. Entry i pairs an id,
 * a level and a maximum distance. On_Enter registers every entry that has a known config.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AI
{
    public class Action_UseSkill_ByDis : BTNode<EntityBase>
    {
        public List<int> m_skillIdList;
        public List<int> m_skillLvList;
        public List<float> m_disList;

        public int m_moveStop;
        public override void Init(params object[] list)
        {
            m_skillIdList = (List<int>)list[0];
            m_skillLvList = (List<int>)list[1];
            m_disList = (List<float>)list[2];
            // Only the value 1 becomes true when passed to AIUseSkill.
            m_moveStop = (int)list[3];
        }

        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();

            EntityBase target = memory.GetCurTarget();
            if (target != null)
            {
                float tempDist = obj.GetShootingDisToTarget(target);
                // The first entry whose distance is not exceeded wins, which is why ascending
                // order matters. With distances 3, 8 and 20 and a target 5 away, the second skill
                // is used; a target beyond 20 gets no skill at all.
                for (int i = 0; i != m_skillIdList.Count; i++)
                {
                    if (tempDist <= m_disList[i])//这里注意 顺序要从小到大
                    {
                        int skillId = m_skillIdList[i];
                        int skillLv = m_skillLvList[i];

                        memory.SetCurSkill(skillId, skillLv);
                        obj.AIUseSkill(m_moveStop == 1);
                        break;
                    }
                }
            }

            return true;
        }
        public override void On_Enter(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();
            // The three lists are read in parallel and must be of equal length; a duplicate id
            // keeps the last level.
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
