/*
 * Behaviour-tree action that picks a skill and fires it through AIUseSkill. Memory chooses the
 * skill when m_bThink is set, id 0 means the default skill, and any other id is set directly.
 * On_Enter registers the configured skill as available.
 */
using UnityEngine;
namespace AI
{
	/// <summary>
	/// 使用技能
	/// </summary>
	public class Action_UseSkill : BTNode<EntityBase>
    {
        public int m_skillId;
        public int m_skillLv;
        public bool m_bMoveStop;
        public bool m_bThink;
        public override void Init(params object[] list)
        {
            m_skillId = (int)list[0];
            m_skillLv = (int)list[1];
            m_bMoveStop = (bool)list[2];
            m_bThink = (bool)list[3];
        }

        public override bool Run(EntityBase obj)
        {
            // A player who is casting by hand is left alone.
            if (obj.IsPlayerSelfUsingSkill())
                return true;

            AIMemory memory = obj.GetAIMemory();

            if (m_bThink)
            {
                memory.ThinkAboutSkillAndTarget(null, true);
            }
            else
            {
                if (m_skillId == 0)
                {

                    // A skill that is already current is kept; the default is applied only when no
                    // skill is set.
                    if (memory.curSkillId == 0)
                        memory.SetToDefaultSkill();
                }
                else
                {
                    memory.SetCurSkill(m_skillId, m_skillLv);
                }
            }


            // Every branch above reaches this cast, and m_bMoveStop is passed through unchanged.
            obj.AIUseSkill(m_bMoveStop);

            return true;
        }

        public override void On_Enter(EntityBase obj)
        {
            // Missing configs are skipped, so only known id and level pairs enter
            // availableSkillDic.
            SkillVo scfg = DataEntry.skillModel.GetSkillConfig(m_skillId,m_skillLv);
            if (null == scfg)
                return;
            AIMemory memory = obj.GetAIMemory();
            memory.availableSkillDic[m_skillId] = m_skillLv;
        }
    }
}
