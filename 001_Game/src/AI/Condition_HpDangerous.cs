/*
 * Passes when HP percent has dropped by more than m_hpPercent below memory.lastHpPercent. Example:
 * last 80, now 50, threshold 20 gives 30 > 20, so it passes.
 */
using Engine;

namespace AI
{
    public class Condition_HpDangerous : BTNode<EntityBase>
    {
        private float m_hpPercent = 0f;

        public override void Init(params object[] list)
        {
            m_hpPercent = (float)list[0];
        }

        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();

            bool bRes = ((memory.lastHpPercent - obj.GetHPPercent()) > m_hpPercent);

            return Result(bRes);
        }
    }
}
