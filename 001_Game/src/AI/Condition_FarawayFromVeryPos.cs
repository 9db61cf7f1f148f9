/*
 * Passes when the entity is at least m_dis from the position stored in its AI memory's veryPos. It
 * fails outright when m_dis is 0 or veryPos is Vector3.zero, so either zero disables the check.
 */
using Engine;
using UnityEngine;

namespace AI
{
    public class Condition_FarawayFromVeryPos : BTNode<EntityBase>
    {
        public float m_dis;

        public override void Init(params object[] list)
        {
            m_dis = (float)list[0];
        }
        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();

            bool bRes = false;
            if (m_dis == 0f || memory.veryPos == Vector3.zero)
            {
                bRes = false;
            }
            else
            {
                bRes = Vector3.Distance(obj.position, memory.veryPos) >= m_dis;
            }

            return Result(bRes);
        }
    }
}
