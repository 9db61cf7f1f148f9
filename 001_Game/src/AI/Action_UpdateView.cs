/*
 * Each run refreshes the entity's view in AI memory, using the configured angle, radius, view type
 * and rate. When m_bPick is set, it also lets memory choose a target by m_picktype. It always
 * reports true.
 */
using UnityEngine;
namespace AI
{
    public class Action_UpdateView : BTNode<EntityBase>
    {
        public int m_angle;//视野角度
        public float m_radius;//视野半径
        public int m_type;//视野类型

        public bool m_bPick;
        public int m_picktype;

        public float m_rate;
        public override void Init(params object[] list)
        {
            m_angle = (int)list[0];
            m_radius = (float)list[1];
            m_type = (int)list[2];
            m_bPick = (bool)list[3];
            m_picktype = (int)list[4];
            m_rate = (float)list[5];
        }

        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();

            memory.UpdateView(m_angle, m_radius, m_type, m_rate);
            // Target choice always runs after the view refresh, so it works from the updated view.
            if (m_bPick)
                memory.ChooseTarget(2, 1, m_picktype, true);

            return true;
        }
    }
}
