/*
 * Runs three branches side by side. One updates the view every 0.75 s within m_viewDis, and one
 * calls Action_SimpleMove every m_moveFreq seconds with the dodge radius and aim rate. The third
 * is Action_UseSkill_ThinkByJF, which gets both pairs of skill id and level lists, the HP
 * threshold and the stop flag. The float fields are read when BT builds the tree, so later changes
 * to them do not reach leaves that were already built.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AI
{
    public class AI_JFThink_1 : AIBase
    {
        public float m_viewDis;
        public List<int> m_skillIdList;
        public List<int> m_skillLvList;
        public List<int> m_skillIdList_hp;
        public List<int> m_skillLvList_hp;
        public float m_hppercent;
        public int m_movestop;
        private float m_moveFreq = 1.0f;
        public float m_dodgeRadius;
        public float m_aimRate;
        public override void SetParams(object[] list)
        {
            // New lists are made on each call, so calling SetParams again replaces the lists
            // instead of adding to them. list[1] to list[4] must be List<object> holding boxed
            // ints.
            m_skillIdList = new List<int>();
            m_skillLvList = new List<int>();
            m_skillIdList_hp = new List<int>();
            m_skillLvList_hp = new List<int>();
            m_viewDis = (float)list[0];
            ((List<object>)list[1]).ForEach(X => m_skillIdList.Add((int)X));
            ((List<object>)list[2]).ForEach(X => m_skillLvList.Add((int)X));
            ((List<object>)list[3]).ForEach(X => m_skillIdList_hp.Add((int)X));
            ((List<object>)list[4]).ForEach(X => m_skillLvList_hp.Add((int)X));
            m_hppercent = (float)list[5];
            // Passed on as m_movestop == 1, so only 1 sets the flag; 0, 2 or -1 all clear it.
            m_movestop = (int)list[6];
            m_dodgeRadius = (float)list[7];
            m_aimRate = (float)list[8];
        }
        protected override BTNode<EntityBase> BT()
        {
            return Parallel(
                        Sequence(
                            Leaf<Condition_Timer>(0.75f, false),
                            Leaf<Action_UpdateView>(360, m_viewDis,2, true, 0, 1f)
                            ),
                        Sequence(
                            Leaf<Condition_Timer>(m_moveFreq, false),
                            Leaf<Action_SimpleMove>(0f, 0f, 0d, true, 35d, m_dodgeRadius, m_aimRate)
                            )
                        ,
                        Leaf<Action_UseSkill_ThinkByJF>(m_skillIdList, m_skillLvList, m_skillIdList_hp, m_skillLvList_hp, m_hppercent, m_movestop == 1)
                       );
        }
    }
}
