/*
 * Picks one of three player auto modes in order. If Condition_IsAuto_Full passes, it views,
 * chooses targets, aims and calls Action_UseSkill(0, 0, false, true) when a target is in range
 * 1.0, and also moves every 0.25 s. Otherwise, if Condition_IsAuto_Shoot passes, it does the same
 * without moving. If neither passes, it still views, with distance 0, and chooses targets, but
 * only aims at a target in range 1.5 and clears the stored target when none is in range.
 */
namespace AI
{
    public class AI_Player_Auto_Shoot : AIBase
    {
        /// <summary>
        /// Takes no parameters; every value the tree uses is a literal.
        /// </summary>
        public override void SetParams(object[] list)
        {
        }
        protected override BTNode<EntityBase> BT()
        {
            // Full is tested before Shoot, so when both pass the branch that moves wins. The last
            // Parallel has no condition and runs whenever both earlier branches fail.
            return Selector(
                Sequence(
                    Leaf<Condition_IsAuto_Full>(),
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
                            Leaf<Action_UseSkill>(0,0,false,true)
                            ),
                        Sequence(
                            Leaf<Condition_Timer>(0.25f, true),
                            Leaf<Action_SimpleMove>(0.75f,0f,120d,true,90d,2f,0.25f)
                            )
                        )
                    )
                ,
                Sequence(
                    Leaf<Condition_IsAuto_Shoot>(),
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
                            Leaf<Action_UseSkill>(0, 0, false, true)
                            )
                        )
                    )
                ,
                Parallel(
                    Sequence(
                        Leaf<Condition_Timer>(0.5f, true),
                        Leaf<Action_UpdateView>(360, 0f, 2, true, 1, 1.5f)
                        ),
                    Sequence(
                        Leaf<Condition_Timer>(0.2f, true),
                        Leaf<Action_ChooseTarget>(2, 1, 1, 1)
                        ),
                    Selector(
                        Sequence(
                            Leaf<Condition_TargetInRange>(1.5f),
                            Leaf<Action_AimAt>(0)
                            ),
                        Leaf<Action_MemClearTarget>()
                        )
                    )
                );
        }
    }
}
