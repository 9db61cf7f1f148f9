/*
 * Behaviour-tree action that picks one skill for the entity to use on its current target, then
 * makes it use that skill. Init takes two pairs of parallel id/level lists, an HP threshold and a
 * move-stop flag. When HP is at or below the threshold, Run scores the second pair. Each eligible
 * skill gets a score and the lowest wins. Picks are counted per skill in m_skillCount, so each
 * repeat pick raises that skill's score. On_Enter registers the first pair's valid skills in the
 * AI memory.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;

namespace AI
{
    public class Action_UseSkill_ThinkByJF : BTNode<EntityBase>
    {
        public List<int> m_skillIdList;
        public List<int> m_skillLvList;
        public List<int> m_skillIdList_hp;
        public List<int> m_skillLvList_hp;
        public float m_hppercent;
        public bool m_bMoveStop;

        public override void Init(params object[] list)
        {
            m_skillIdList = (List<int>)list[0];
            m_skillLvList = (List<int>)list[1];

            m_skillIdList_hp = (List<int>)list[2];
            m_skillLvList_hp = (List<int>)list[3];

            m_hppercent = (float)list[4];
            m_bMoveStop = (bool)list[5];

            m_calcSkillIdList = new List<int>();
            m_calcSkillLvList = new List<int>();

            m_skillCount = new Dictionary<int, int>();
        }

        public override bool Run(EntityBase obj)
        {
            List<int> skillIdList = m_skillIdList;
            List<int> skillLvList = m_skillLvList;

            // At or below m_hppercent the second pair replaces the first; ids and levels are read
            // by the same index, so each pair's lists must match in length.
            if (obj.GetHPPercent() <= m_hppercent)
            {
                skillIdList = m_skillIdList_hp;
                skillLvList = m_skillLvList_hp;
            }

            AIMemory aiMemory = obj.GetAIMemory();

            EntityBase target = aiMemory.GetCurTarget();
            // With no target, no skill is set and AIUseSkill is not called, yet the node still
            // returns true.
            if( target == null )
            {
                return true;
            }

            float dis = obj.GetShootingDisToTarget(target);

            SkillInfo m_maxscore_skillInfo = null;

            SkillsModel skillsModel = DataEntry.skillsModel;

            float maxScore = 9999999f;

            int maxId = 0;
            int maxLv = 0;

            for (int i = 0; i != skillIdList.Count; ++i)
            {
                int skillId = skillIdList[i];
                int skillLv = skillLvList[i];

                // A skill is skipped when its cooldown is not ready, it has no SkillInfo, or its
                // aiRange is shorter than the shooting distance.
                if (!obj.SkillCDCoolDown(skillId))
                {
                    continue;
                }

                m_maxscore_skillInfo = skillsModel.GetSkillInfo(skillId);

                if (m_maxscore_skillInfo == null)
                {
                    continue;
                }

                if (m_maxscore_skillInfo.aiRange < dis)
                {
                    continue;
                }

                int skillCount = 0;
                m_skillCount.TryGetValue(skillId, out skillCount);
                // Lower is better: each earlier pick adds 10, nearFar subtracts 20 and the
                // cooldown counts four times. Example: used twice with cooldown 3 gives 20 + 12 =
                // 32, while never used, nearFar, cooldown 5 gives 0 − 20 + 20 = 0, so the second
                // wins; ties keep the earlier one.
                float countscore = skillCount * 10f;

                float farAsp = m_maxscore_skillInfo.nearFar ? -20f : 0;

                float cd = skillsModel.GetSkillCD(skillId, skillLv) * 4;
                float score = countscore + farAsp + cd;

                if (score < maxScore)
                {
                    maxScore = score;
                    maxId = skillId;
                    maxLv = skillLv;
                }
            }

            // maxId stays 0 when nothing qualified, and the memory then falls back to its default
            // skill; AIUseSkill runs in both cases.
            if( maxId > 0 )
            {
                int skillCount = 0;

                m_skillCount.TryGetValue(maxId, out skillCount);

                // The count lives on this node and is kept until Init creates a new dictionary.
                m_skillCount[maxId] = skillCount + 1;

                aiMemory.SetCurSkill(maxId, maxLv);
            }
            else
            {
                aiMemory.SetToDefaultSkill();
            }

            obj.AIUseSkill(m_bMoveStop);

            return true;
        }

        private List<int> m_calcSkillIdList;
        private List<int> m_calcSkillLvList;

        private Dictionary<int, int> m_skillCount;

        public override void On_Enter(EntityBase obj)
        {
            AIMemory aiMemory = obj.GetAIMemory();

            // Only the first pair is registered, and levels without a skill config are left out.
            for (int i = 0; i != m_skillIdList.Count; ++i)
            {
                int skillId = m_skillIdList[i];
                int skillLv = m_skillLvList[i];
                if (null == DataEntry.skillModel.GetSkillConfig(skillId, skillLv))
                {
                    continue;
                }

                aiMemory.availableSkillDic[skillId] = skillLv;
            }
        }

    }
}
