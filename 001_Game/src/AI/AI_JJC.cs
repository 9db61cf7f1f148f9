/*
 * Builds an AI that updates its view every 0.5 s and chooses a target every 0.2 s. When
 * Condition_TargetInRange(1.0) passes, it aims and casts through Action_UseSkill_JJC, and it also
 * moves every 0.75 s. Only the two skill timings come from parameters.
 */
namespace AI
{
    using UnityEngine;
    /*
	 * AIName=AI_JJC
	 */
    public class AI_JJC : AIBase
    {
        public float m_interval_skill;
        public float m_interval_swap;
        public override void SetParams(object[] list)
        {
            // The counter reads list[0] as the skill interval and list[1] as the swap interval;
            // both must be boxed floats.
            int i = 0;
            m_interval_skill = (float)list[i++];
            m_interval_swap = (float)list[i++];
        }
        protected override BTNode<EntityBase> BT()
        {
            return Parallel(
                Sequence(
                    Leaf<Condition_Timer>(0.5f, true),
                    Leaf<Action_UpdateView>(360, 100f, 2, true, 1, 1.5f)
                    ),
                Sequence(
                    Leaf<Condition_Timer>(0.2f, true),
                    Leaf<Action_ChooseTarget>(2, 1, 1, 1)
                    ),
                Sequence(
                    Leaf<Condition_TargetInRange>(1.0f),
                    Leaf<Action_AimAt>(0),
                    Leaf<Action_UseSkill_JJC>(m_interval_skill, m_interval_swap)
                    ),
                Sequence(
                    Leaf<Condition_Timer>(0.75f, true),
                    Leaf<Action_SimpleMove>(0.75f, 0f, 120d, true, 90d, 2.5f, 0.25f)
                    )
                );
        }
    }
}
