/*
 * Builds a monster behaviour tree from five positional parameters. The tree runs three parallel
 * branches: a timed 360-degree view refresh, a timed move step that uses the flee rate and flee
 * time, and continuous use of one skill at level 1.
 */
using UnityEngine;

namespace AI
{
    public class AI_Remote_Monster : AIBase
    {
        /// <summary>
        /// Interval handed to the move branch's Condition_Timer; SetParams does not set it.
        /// </summary>
        float m_moveFreq = 0.5f;
        public int m_skillId;
        public float m_viewFreq;
        public float m_viewDis;
        public float m_fleeRate;
        public float m_fleeTime;


        public override void SetParams(params object[] list)
        {
            m_skillId = (int)list[0];
            m_viewFreq = (float)list[1];
            m_viewDis = (float)list[2];
            m_fleeRate = (float)list[3];
            m_fleeTime = (float)list[4];
        }

        protected override BTNode<EntityBase> BT()
        {
            return
               Parallel(
                   Sequence(
                       Leaf<Condition_Timer>(m_viewFreq, false),
                       Leaf<Action_UpdateView>(360, m_viewDis, 2, true, 0, 1f)
                   ),
                   Sequence(
                       Leaf<Condition_Timer>(m_moveFreq, false),
                       Leaf<Action_SimpleMove>(m_fleeRate, m_fleeTime, 145d, true, 60d, 0f, 1.75f)
                   ),
                   Leaf<Action_UseSkill>(m_skillId, 1, true, false)
               );
        }
    }
}
