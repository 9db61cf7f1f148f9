/*
 * Switches a monster between two modes keyed on an AI step value. In step 0 it updates its view on
 * the m_viewFreq timer only while Condition_HasTarget fails, moves on a timer and uses m_skillId.
 * When Condition_FarawayFromHome(m_dis) passes after a move, it clears its target and sets step 1.
 * In step 1 it calls Action_BackHome every 0.33 s until Condition_FarawayFromHome(0.5) fails, then
 * stops and goes back to step 0.
 */
using UnityEngine;
namespace AI
{
    public class AI_Home_Monster : AIBase
    {
        public int m_skillId;
        public float m_viewFreq;
        public float m_viewDis;
        /// <summary>
        /// SetParams never sets this, so the move timer stays at 1 s.
        /// </summary>
        private float m_moveFreq = 1.0f;
        public float m_fleeRate;
        public float m_fleeTime;
        public float m_dis;
        /// <summary>
        /// Expects six entries in field order, each boxed as the exact type it is cast to; a float
        /// slot holding a boxed double or int throws InvalidCastException.
        /// </summary>
        public override void SetParams(object[] list)
        {
            m_skillId = (int)list[0];
            m_viewFreq = (float)list[1];
            m_viewDis = (float)list[2];
            m_fleeRate = (float)list[3];
            m_fleeTime = (float)list[4];
            m_dis = (float)list[5];
        }
        protected override BTNode<EntityBase> BT()
        {
            return Selector(
                Sequence(
                    Leaf<Condition_AIStep>(0),
                    Parallel(	//正常游荡与逃跑
                          Sequence(
                              Leaf<Condition_Timer>(m_viewFreq,false),
                              Leaf_Not<Condition_HasTarget>(),
                              Leaf<Action_UpdateView>(360,m_viewDis,2,true,0,1f)
                              ),
                          Sequence(	//正常游荡
                              Leaf<Condition_Timer>(m_moveFreq,false),
                              Leaf<Action_SimpleMove>(m_fleeRate,m_fleeTime,130d,true,90d,0f,0f),
                              Leaf<Condition_FarawayFromHome>(m_dis),
                              Leaf<Action_MemClearTarget>(),
                              Leaf<Action_AIStep>(1)
                              ),
                          Leaf<Action_UseSkill>(m_skillId, 1, true, false)
                        )
                    )
                ,
                Sequence(
                    Leaf<Condition_AIStep>(1),
                    Leaf<Condition_Timer>(0.33f, false),
                    Leaf<Action_BackHome>(),
                    Leaf_Not<Condition_FarawayFromHome>(0.5f),
                    Leaf<Action_MoveStop>(),
                    Leaf<Action_AIStep>(0)
                    )
                );
        }
    }
}
