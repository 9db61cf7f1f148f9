/*
 * Monster AI whose Parallel root runs three branches side by side. On a 0.5 timer it scans a full
 * circle for enemies up to m_viewDis and sets a target; on a second timer it moves; and on every
 * tick it tries the configured skill. The five creation parameters feed the scan distance, the
 * target selection and the skill leaf.
 */
using UnityEngine;

namespace AI
{
    public class AI_FocusTarget : AIBase
    {
        public int m_skillId;
        public int m_skillLv;
        public float m_viewDis;
        public int m_index;
        public int m_type;

        /// <summary>
        /// Expects exactly five entries in this order: int skill id, int skill level, float view
        /// distance, int index, int type. Each is an unboxing cast, so a boxed double or long in
        /// any slot throws InvalidCastException, and fewer entries throw IndexOutOfRangeException.
        /// </summary>
        public override void SetParams(object[] list)
        {
            int pos = 0;
            m_skillId = (int)list[pos++];
            m_skillLv = (int)list[pos++];
            m_viewDis = (float)list[pos++];
            m_index = (int)list[pos++];
            m_type = (int)list[pos++];
        }

        /// <summary>
        /// Passed as the first argument of the move branch's Condition_Timer. SetParams never sets
        /// it, so it stays 1.0 for every instance.
        /// </summary>
        float m_moveFreq = 1.0f;

        protected override BTNode<EntityBase> BT()
        {
            BTNode<EntityBase>[] rootChildren = new BTNode<EntityBase>[3];

            // focus target
            BTNode<EntityBase>[] sequence_find = new BTNode<EntityBase>[3];
            sequence_find[0] = Leaf<Condition_Timer>(0.5f, false);
            sequence_find[1] = Leaf<Action_UpdateView>(360, m_viewDis, (int)AIViewType.ViewEnemys, false, 0, 1f);
            sequence_find[2] = Leaf<Action_SetTarget>(m_index, m_type);
            rootChildren[0] = Sequence(sequence_find);

            //	moving toward target
            BTNode<EntityBase>[] sequence_move = new BTNode<EntityBase>[2];
            sequence_move[0] = Leaf<Condition_Timer>(m_moveFreq, false);
            sequence_move[1] = Leaf<Action_SimpleMove>(0f, 0f, 145d, false, 60d,0.0f,0f);
            rootChildren[1] = Sequence(sequence_move);

            // auto shoot
            rootChildren[2] = Leaf<Action_UseSkill>(m_skillId, m_skillLv, true, false);


            return Parallel(rootChildren);
        }
    }
}
