/*
 * Passes when the current target's shooting distance is within the current skill range times
 * m_rate. A range of zero or less always passes, and a missing target fails.
 */
using Engine;

namespace AI
{

    public class Condition_TargetInRange : BTNode<EntityBase>
    {
        public float m_rate;

        public override void Init(params object[] list)
        {
            m_rate = (float)list[0];
        }
        public override bool Run(EntityBase obj)
        {
            bool bRes = false;

            AIMemory memory = obj.GetAIMemory();
            if (memory.curSkillRange > 0f)
            {
                EntityBase tgt = memory.GetCurTarget(0);

                if (tgt != null)
                {
                    float dis = obj.GetShootingDisToTarget(tgt);

                    // Example: range 10 and rate 0.8 pass at distance 8 or less.
                    bRes = (dis <= memory.curSkillRange*m_rate);
                }
            }
            else
            {
                bRes = true;
            }

            return Result(bRes);
        }
    }
}
