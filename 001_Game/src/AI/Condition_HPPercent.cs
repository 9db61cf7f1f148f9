/*
 * Passes while the entity's HP percent is within the inclusive range m_rateMin to m_rateMax; Init
 * reads the minimum, then the maximum.
 */
using Engine;


namespace AI
{
    public class Condition_HPPercent : BTNode<EntityBase>
    {
        public float m_rateMin;
        public float m_rateMax;

        public override void Init(params object[] list)
        {
            m_rateMin = (float)list[0];
            m_rateMax = (float)list[1];
        }

        public override bool Run(EntityBase obj)
        {
            bool bRes = (obj.GetHPPercent() >= m_rateMin && obj.GetHPPercent() <= m_rateMax);
            return Result(bRes);
        }
    }
}
