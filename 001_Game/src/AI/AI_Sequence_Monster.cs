/*
 * Builds a monster that casts a list of skills in turn. SetParams unpacks nine positional values,
 * and copies four of them, which are lists, into typed lists. BT combines a timed view refresh,
 * timed movement that uses the dodge radius and lock-on rate, and an Action_UseSkill_Sequence leaf
 * that receives all four lists and m_moveStop.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AI
{
    public class AI_Sequence_Monster : AIBase
    {
        float m_moveFreq = 1f;
        public float m_viewFreq;
        public float m_viewDis;
        public List<int> m_skillIdList;
        public List<int> m_skillLvList;
        public List<float> m_intervalList;
        public List<int> m_repeatNumList;
        public float m_dodgeradius;
        public int m_moveStop;
        public float m_aimRate;//锁敌概率

        /// <summary>
        /// Each scalar is unboxed, so list[0], list[1], list[6] and list[8] must be boxed floats
        /// and list[7] a boxed int. A boxed double or any other type throws InvalidCastException.
        /// </summary>
        public override void SetParams(params object[] list)
        {
            m_viewFreq = (float)list[0];
            m_viewDis = (float)list[1];
            m_skillIdList = new List<int>();
            m_skillLvList = new List<int>();
            m_intervalList = new List<float>();
            // If any of list[2] to list[5] is not a List<object>, the as-cast yields null and the
            // ForEach call below throws NullReferenceException. Each element is unboxed to int or
            // float, so a wrongly boxed element throws InvalidCastException.
            m_repeatNumList = new List<int>();
            (list[2] as List<object>).ForEach(X => m_skillIdList.Add((int)X));
            (list[3] as List<object>).ForEach(X => m_skillLvList.Add((int)X));
            (list[4] as List<object>).ForEach(X => m_intervalList.Add((float)X));
            (list[5] as List<object>).ForEach(X => m_repeatNumList.Add((int)X));
            m_dodgeradius = (float)list[6];
            m_moveStop = (int)list[7];
            m_aimRate = (float)list[8];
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
                       Leaf<Action_SimpleMove>(0f, 0f, 0d, true, 35d, m_dodgeradius, m_aimRate)
                   ),
                   Leaf<Action_UseSkill_Sequence>(m_skillIdList, m_skillLvList, m_intervalList, m_repeatNumList, m_moveStop)
               );
        }
    }
}
