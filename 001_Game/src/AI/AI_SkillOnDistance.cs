/*
 * Builds a monster that picks its skill by distance. SetParams reads nine positional values and
 * copies three lists (distances, skill ids, skill levels) into typed lists. BT combines a timed
 * view refresh, a timed move that can flee and uses the dodge radius, and Action_UseSkill_ByDis,
 * which receives the three lists and m_moveStop.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AI
{
    public class AI_SkillOnDistance : AIBase
    {
        /// <summary>
        /// Fixed interval for the move branch timer; it is not part of the parameter list.
        /// </summary>
        float m_moveFreq = 1f;
        public float m_viewFreq;
        public float m_viewDis;
        public float m_fleeRate;
        public float m_fleeTime;
        public List<float> m_disList;
        public List<int> m_skillIdList;
        public List<int> m_skillLvList;
        public int m_moveStop;
        public float m_dodgeradius;


        public override void SetParams(params object[] list)
        {
            m_viewFreq = (float)list[0];
            m_viewDis = (float)list[1];
            m_fleeRate = (float)list[2];
            m_fleeTime = (float)list[3];
            m_disList = new List<float>();
            m_skillIdList = new List<int>();
            // The list elements below are unboxed with (float) or (int), so an element boxed as
            // another type throws InvalidCastException. A parameter that is not a List<object>
            // makes the as-cast null, and ForEach then throws.
            m_skillLvList = new List<int>();
            (list[4] as List<object>).ForEach(X => m_disList.Add((float)X));
            (list[5] as List<object>).ForEach(X => m_skillIdList.Add((int)X));
            (list[6] as List<object>).ForEach(X => m_skillLvList.Add((int)X));
            m_moveStop = (int)list[7];
            m_dodgeradius = (float)list[8];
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
                       Leaf<Action_SimpleMove>(m_fleeRate, m_fleeTime, 145d, true, 60d, m_dodgeradius, 0.5f)
                   ),
                   Leaf<Action_UseSkill_ByDis>(m_skillIdList, m_skillLvList, m_disList, m_moveStop)
               );
        }
    }
}
