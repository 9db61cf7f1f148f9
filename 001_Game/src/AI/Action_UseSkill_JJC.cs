/*
 * Arena skill routine run as a four-state cycle held in m_staus. State 0 casts the default skill
 * until m_interval_skill has passed, and state 1 casts the memory skill at m_nextSkillIndex. State
 * 2 casts the default skill again until m_interval_swap has passed, then starts a weapon swap.
 * State 3 waits one second before the cycle restarts at the first skill. All deadlines are
 * absolute Time.time values.
 */
using UnityEngine;
namespace AI
{
	/// <summary>
	/// 竞技场上的AI释放技能逻辑
	/// </summary>
	public class Action_UseSkill_JJC : BTNode<EntityBase>
    {
        public float m_interval_skill; //技能技能时间间隔
        public float m_interval_swap;//切换技能时间间隔

        /// <summary>
        /// 0 waits before a skill, 1 casts the indexed skill, 2 waits before the swap, and 3 waits
        /// after the swap.
        /// </summary>
        int m_staus = 0;
        int m_nextSkillIndex = 0;
        float m_nextSkillTime = 0f;
        float m_nextSwapTime = 0f;
        /// <summary>
        /// Deadline after which a stuck state gives up: 3 s for a failing skill and 1 s after a
        /// swap.
        /// </summary>
        float m_giveupTime = 0f;//放弃时间
        public override void Init(params object[] list)
        {
            int index = 0;
            m_interval_skill = (float)list[index++];
            m_interval_swap = (float)list[index++];

            // The first indexed skill cannot start until one full interval after Init.
            m_nextSkillTime = Time.time + m_interval_skill;
        }

        public override bool Run(EntityBase obj)
        {

            float curTime = Time.time;
            AIMemory memory = obj.GetAIMemory();

            switch (m_staus)
            {
                case 0://技能释放准备
                    if (curTime >= m_nextSkillTime)
                    {
                        m_staus = 1;
                        // Entering state 1 opens a 3-second window for the indexed skill to
                        // succeed.
                        m_giveupTime = curTime + 3;
                    }
                    else
                    {
                        memory.SetToDefaultSkill();
                        obj.AIUseSkill();
                    }

                    break;
                case 1://技能组释放
                    int skillId, skillLv;
                    // Every GetSkillByIndex call here passes false as its last argument.
                    if (memory.GetSkillByIndex(m_nextSkillIndex, out skillId, out skillLv, false))
                    {
                        memory.SetCurSkill(skillId, skillLv);
                        if (obj.AIUseSkill())
                        {
                            m_nextSkillIndex += 1;
                            // After a success, the next index is checked. If a skill exists there,
                            // the routine goes back to waiting; if not, the group is done and the
                            // swap wait begins. Example with two skills and m_interval_skill 4:
                            // default for 4 s, skill 0, default for 4 s, skill 1, then the swap
                            // wait.
                            if (memory.GetSkillByIndex(m_nextSkillIndex, out skillId, out skillLv, false))
                            {
                                m_staus = 0;
                                m_nextSkillTime = curTime + m_interval_skill;
                            }
                            else
                            {
                                m_staus = 2;
                                m_nextSwapTime = curTime + m_interval_swap;
                                memory.SetToDefaultSkill();
                            }

                        }
                        else//没有技能可用的时候放弃
                        {
                            // After 3 s of failures, the skill is skipped and the wait restarts
                            // from the next index.
                            if (curTime >= m_giveupTime)
                            {
                                m_staus = 0;
                                m_nextSkillIndex += 1;
                                m_nextSkillTime = curTime + m_interval_skill;//从下个技能开始放
                            }
                        }
                    }
                    else
                    {
                        // An index past the last skill also leads to the swap wait, so an empty
                        // group goes straight there.
                        m_staus = 2;
                        m_nextSwapTime = curTime + m_interval_swap;
                        memory.SetToDefaultSkill();
                    }

                    break;
                case 2://换武器准备
                    if (curTime >= m_nextSwapTime)
                    {
                        obj.ActionBegin_Const((int)SSkillActionType.E_SSA_SWAP, true);
                        // memory.lastEngageTime is stamped with the moment the swap starts.
                        memory.lastEngageTime = curTime;
                        m_staus = 3;
                        m_giveupTime = curTime + 1;//避免换武器失败
                    }
                    else
                    {
                        memory.SetToDefaultSkill();
                        obj.AIUseSkill();
                    }
                    break;
                case 3:
                    if (curTime >= m_giveupTime)
                    {
                        m_staus = 0;
                        // After the swap, the index returns to 0, so the next round starts from
                        // the first skill.
                        m_nextSkillIndex = 0;
                        m_nextSkillTime = curTime + m_interval_skill;
                    }
                    break;
            }

            return true;
        }
        public override void On_Enter(EntityBase obj)
        {
        }


    }
}
