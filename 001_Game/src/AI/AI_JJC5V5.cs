/*
 * Picks between two behaviours by HP percent. The root Selector runs Action_SaveHpPercent first
 * and tries the HP branches only when that leaf does not succeed. Inside the (0, 0.4) HP bounds it
 * tries Action_JJC5V5Flee and fights only when that fails; it then views every 0.1 s and calls
 * Action_MoveToTarget when Condition_JJCForceAttack passes. Inside the (0.5, 1) bounds it uses the
 * same leaves and arguments as AI_JJC, with the skill timings fixed at 4 and 2.
 */
namespace AI
{
    using UnityEngine;
    public class AI_JJC5V5 : AIBase
    {
        Vector3 m_fleePos = new Vector3(65, 0, 40);
        /*
		 * AIName=ai_jjc5v5
		 */
        public override void SetParams(object[] list)
        {
            //do nothing
        }
        /// <summary>
        /// Takes no parameters, so every timer, range and skill interval here is a literal, and
        /// tuning means editing both branches.
        /// </summary>
        protected override BTNode<EntityBase> BT()
        {
            // A Selector stops at its first child that succeeds, so this order decides priority:
            // the HP-save leaf, then the low-HP branch, then the healthy branch.
            return Selector(
                Leaf<Action_SaveHpPercent>(),
                Sequence(
                    Leaf<Condition_HPPercent>(0f, 0.4f),
                    Selector(
                         Sequence(
                             Leaf<Action_JJC5V5Flee>()
                            ),
                        Parallel(
                         Sequence(
                             Leaf<Condition_Timer>(0.1f, true),
                             Leaf<Action_UpdateView>(360, 100f, 2, true, 1, 1.5f)
                             ),
                         Sequence(
                             Leaf<Condition_Timer>(0.2f, true),
                             Leaf<Action_ChooseTarget>(2, 1, 1, 1)
                             ),
                         Sequence(
                             Leaf<Condition_TargetInRange>(1.0f),
                             Leaf<Action_AimAt>(0),
                             Leaf<Action_UseSkill_JJC>(4f,2f)
                             ),
                         Sequence(
                             Leaf<Condition_JJCForceAttack>(),
                             Leaf<Action_MoveToTarget>(0.75f, 0f, 120d, true, 90d, 2.5f, 0.25f)
                             )
                         )
                        )
                    )
                ,
                Sequence(
                    Leaf<Condition_HPPercent>(0.5f, 1f),
                    Parallel(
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
                            Leaf<Action_UseSkill_JJC>(4f,2f)
                            ),
                        Sequence(
                            Leaf<Condition_Timer>(0.75f, true),
                            Leaf<Action_SimpleMove>(0.75f, 0f, 120d, true, 90d, 2.5f, 0.25f)
                            )
                        )
                    )
                );
        }
    }
}
