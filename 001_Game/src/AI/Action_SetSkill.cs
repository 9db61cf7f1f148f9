/*
 * Behaviour-tree action that makes a configured skill the entity's current skill. On_Enter first
 * registers the skill as available when a config exists, and Run then applies it either on every
 * run or only on the first.
 */
using UnityEngine;

namespace AI
{
    /// <summary>
    /// 设置技能
    /// </summary>
    public class Action_SetSkill : BTNode<EntityBase>
    {
        public int m_skillId;
        public int m_skillLv;
        public int m_onlyonce;
        int m_count;
        public override void Init(params object[] list)
        {
            m_skillId = (int)list[0];
            m_skillLv = (int)list[1];
            m_onlyonce = (int)list[2];
        }


        public override bool Run(EntityBase obj)
        {
            // When m_onlyonce is nonzero, the counter blocks every call after the first; the
            // counter lives on the node and nothing here resets it.
            if (m_onlyonce == 0 || m_count < 1)
            {
                m_count++;
                AIMemory memory = obj.GetAIMemory();
                memory.SetCurSkill(m_skillId, m_skillLv);
            }
            return true;
        }

        /// <summary>
        /// Registration is skipped when no config matches the id and level, so only known pairs
        /// enter availableSkillDic.
        /// </summary>
        public override void On_Enter(EntityBase obj)
        {
            SkillVo scfg = DataEntry.skillModel.GetSkillConfig(m_skillId, m_skillLv);
            if (null == scfg)
                return;
            AIMemory memory = obj.GetAIMemory();
            memory.availableSkillDic[m_skillId] = m_skillLv;
        }
    }
}
