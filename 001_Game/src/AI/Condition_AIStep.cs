/*
 * Passes when the AI memory's aiStep equals the integer given as the first Init argument, so a
 * tree can branch on step.
 */
using Engine;

namespace AI
{
    public class Condition_AIStep : BTNode<EntityBase>
    {
        public int m_aiStep;

        public override void Init(params object[] list)
        {
            m_aiStep = (int)list[0];
        }

        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();

            bool bRes = memory.aiStep == m_aiStep;
            return Result(bRes);
        }
    }
}
