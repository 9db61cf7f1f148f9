/*
 * Behaviour-tree action that walks the entity toward a fixed point given at Init and stops it once
 * it is within half a unit. Each run also records that point in memory.veryPos.
 */
using UnityEngine;
namespace AI
{
    /// <summary>
    /// 智能行走
    /// </summary>
    public class Action_MoveToPos : BTNode<EntityBase>
    {
        Vector3 m_targetPos;
        public override void Init(params object[] list)
        {
            // list[0] must be a boxed Vector3, or the cast throws.
            m_targetPos = (Vector3)list[0];
        }
        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();
            memory.veryPos = m_targetPos;

            float dist = UtilsExtends.DistanceOnXZ(obj.position, m_targetPos);
            if (dist <= 0.5f)//走到位置
            {
                obj.MoveStop(true);
                return true;
            }

            obj.MoveTo(m_targetPos);
            return true;
        }
    }
}
