/*
 * Runs three branches in parallel. One updates the view every m_viewFreq seconds within m_viewDis.
 * One moves every m_moveFreq seconds with the dodge radius and aim rate from parameters. The third
 * is Action_UseSkill_Group, which gets the skill id, level and interval lists with the stop flag,
 * skill frequency and casting mode.
 */
using System.Collections.Generic;
namespace AI
{
    using UnityEngine;
    public class AI_RandomSkill : AIBase
    {
        public float m_viewFreq;
        public float m_viewDis;
        public List<int> m_skillIdList;
        public List<int> m_skillLvList;
        public List<float> m_intervalList;
        public float m_dodgeradius;
        public int m_moveStop;
        /// <summary>
        /// SetParams never sets this, so movement runs on a fixed 1 s timer.
        /// </summary>
        private float m_moveFreq = 1.0f;
        public float m_aimRate;
        public float m_skillFreq;
        public int m_skillingType;    //使用技能的方式, 0为释放当前技能允不支持转向,1为转向后再释放
        public override void SetParams(object[] list)
        {
            m_viewFreq = (float)list[0];
            m_viewDis = (float)list[1];
            // The lists are rebuilt on each call. list[2] and list[3] must hold boxed ints and
            // list[4] boxed floats, because unboxing to any other numeric type throws
            // InvalidCastException.
            m_skillIdList = new System.Collections.Generic.List<int>();
            m_skillLvList = new System.Collections.Generic.List<int>();
            m_intervalList = new System.Collections.Generic.List<float>();
            ((List<object>)list[2]).ForEach(X => m_skillIdList.Add((int)X));
            ((List<object>)list[3]).ForEach(X => m_skillLvList.Add((int)X));
            ((List<object>)list[4]).ForEach(X => m_intervalList.Add((float)X));
            m_dodgeradius = (float)list[5];
            // Unlike in AI_JFThink_1, the stop flag is passed on as the raw int instead of being
            // compared to 1.
            m_moveStop = (int)list[6];
            m_aimRate = (float)list[7];
            m_skillFreq = (float)list[8];
            m_skillingType = (int)list[9];
        }
        protected override BTNode<EntityBase> BT()
        {
            return Parallel(
                        Sequence(
                            Leaf<Condition_Timer>(m_viewFreq, false),
                            Leaf<Action_UpdateView>(360, m_viewDis,2, true, 0, 1f)
                            ),
                        Sequence(
                            Leaf<Condition_Timer>(m_moveFreq, false),
                            Leaf<Action_SimpleMove>(0f, 0f, 0d, true, 35d, m_dodgeradius,m_aimRate)
                            )
                        ,
                        Leaf<Action_UseSkill_Group>(m_skillIdList, m_skillLvList, m_intervalList, m_moveStop, m_skillFreq, m_skillingType)
                       );
        }
    }
}
