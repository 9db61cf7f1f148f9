/*
 * Builds behaviour for a follower unit. Eleven positional parameters are read in a fixed order. BT
 * runs a timed view refresh, one Action_SimpleMove_Slave leaf that receives separate free-state
 * and battle-state follow settings, and use of one skill at level 1.
 */
using UnityEngine;

namespace AI
{
    public class AI_Slave : AIBase
    {
        float m_moveFreq = 0.2f;
        public int m_skillId;
        public float m_viewFreq;
        public float m_viewDis;
        public float m_free_moveFreq;
        public float m_free_followDis;
        public float m_free_followAngle;
        public float m_battle_moveFreq;
        public int m_battle_movetype;
        public float m_battle_pursuitDis;
        public float m_battle_followDis;
        public float m_battle_followAngle;

        public override void SetParams(params object[] list)
        {
            // index++ walks the array in field order, so callers must supply values in exactly
            // this order. A shorter array throws IndexOutOfRangeException at the first missing
            // slot.
            int index = 0;
            m_skillId = (int)list[index++];
            m_viewFreq = (float)list[index++];
            m_viewDis = (float)list[index++];
            m_free_moveFreq = (float)list[index++];
            m_free_followDis = (float)list[index++];
            m_free_followAngle = (float)list[index++];
            m_battle_moveFreq = (float)list[index++];
            m_battle_movetype = (int)list[index++];
            m_battle_pursuitDis = (float)list[index++];
            m_battle_followDis = (float)list[index++];
            m_battle_followAngle = (float)list[index++];
        }

        protected override BTNode<EntityBase> BT()
        {
            // Unlike the other branches, the move leaf has no Condition_Timer in front of it. For
            // both the free and battle settings, the literal 1 arguments sit between each follow
            // distance and its angle.
            return
               Parallel(
                   Sequence(
                       Leaf<Condition_Timer>(m_viewFreq, false),
                       Leaf<Action_UpdateView>(360, m_viewDis, 2, true, 0, 1f)
                   ),
                   Sequence(
                       Leaf<Action_SimpleMove_Slave>(
                        m_free_moveFreq, m_free_followDis, 1, m_free_followAngle,
                        m_battle_moveFreq, m_battle_movetype, m_battle_pursuitDis, m_battle_followDis, 1, m_battle_followAngle)
                   ),
                   Leaf<Action_UseSkill>(m_skillId, 1, false, false)
               );
        }
    }
}
