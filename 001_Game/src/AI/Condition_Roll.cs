/*
 * Random pass: Unity's integer Random.Range(1, 10000) yields 1 to 9999, so m_Chance 2500 passes
 * about a quarter of runs.
 */
using Engine;
using UnityEngine;

namespace AI
{
    public class Condition_Roll : BTNode<EntityBase>
    {
        public int m_Chance;

        public override void Init(params object[] list)
        {
            m_Chance = (int)list[0];
        }

        public override bool Run(EntityBase obj)
        {
            bool bRes = Random.Range(1, 10000) <= m_Chance;
            return Result(bRes);
        }
    }
}
