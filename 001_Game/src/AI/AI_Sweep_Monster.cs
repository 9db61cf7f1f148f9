/*
 * Builds a patrolling monster whose behaviour follows memory.aiStep. SetParams turns a flat
 * coordinate list into patrol points and reads nine scalar settings. BT returns a Selector with
 * one branch per step value, each guarded by Condition_AIStep. Steps change only through
 * Action_AIStep, so the current step stays in the entity's AI memory between runs. Both ways out
 * of step 1 clear the remembered target first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    //初始的AIStep=0 当执行逻辑时，步骤变为1,当逻辑结束是再变回0
    public class AI_Sweep_Monster : AIBase
    {
        public List<Vector3> m_points;
        public int m_skillId;
        public int m_skillLv;
        public int m_pursuitType;
        public int m_loopType;
        public float m_viewDis;
        public float m_viewFreq;
        public int m_stopToAtt;
        public float m_veryDis;
        public int m_attacktype;

        public override void SetParams(params object[] list)
        {
            // count, x, y and z are captured by the lambda and keep their values across elements,
            // so coordinates are consumed in triples.
            int count = 0;
            float x = 0;
            float y = 0;
            float z = 0;
            m_points = new List<Vector3>();
            (list[0] as List<object>).ForEach(X =>
            {
                count++;
                // count%3 sends elements 1, 2 and 3 to x, y and z. For example, [1,2,3,4,5,6]
                // yields (1,2,3) and (4,5,6). One or two trailing values with no z add no point.
                int mod = count % 3;
                if (mod == 0)
                {
                    z = (float)X;
                    m_points.Add(new Vector3(x, y, z));
                }
                else if (mod == 1)
                {
                    x = (float)X;
                }
                else if (mod == 2)
                {
                    y = (float)X;
                }
            });
            // The remaining values are unboxed by position; each must be boxed with exactly its
            // field's type, or InvalidCastException is thrown.
            m_skillId = (int)list[1];
            m_skillLv = (int)list[2];
            m_pursuitType = (int)list[3];
            m_loopType = (int)list[4];
            m_viewDis = (float)list[5];
            m_viewFreq = (float)list[6];
            m_stopToAtt = (int)list[7];
            m_veryDis = (float)list[8];
            m_attacktype = (int)list[9];
        }

        /// <summary>
        /// AIStep 0：巡路移动,发现目标后进入1
        /// 1: 攻击或追击目标,超出指定范围则进入2,否则回到0
        /// 2: 返回原位置,到达后停下并回到0
        /// </summary>
        /// <returns></returns>
        protected override BTNode<EntityBase> BT()
        {
            // Step 0 runs the patrol (Action_Sweep on a 0.5 timer) in parallel with target
            // detection. When a target is known, the skill is set, and only a non-zero
            // m_attacktype moves the monster to step 1. View refresh is built to run only for
            // m_attacktype 1, and each Condition_Depends flag is fixed when the tree is built.
            // Step 1 attacks a target within range 1. Failing that, with m_pursuitType 1 it moves
            // once per second and enters step 2 if it is now beyond m_veryDis from memory.veryPos;
            // otherwise it drops the target and returns to step 0. Step 2 heads back every 0.33 s
            // until within 0.5, then stops.
            return
               Selector(
                    Sequence(
                        Leaf<Condition_AIStep>(0),
                        Parallel(
                            Sequence(
                                Leaf<Condition_Timer>(0.5f, true),
                                Leaf<Action_Sweep>(m_points, m_loopType)
                            ),
                            Selector(
                                Sequence(
                                        Leaf<Condition_HasTarget>(),
                                        Leaf<Action_SetSkill>(m_skillId, m_skillLv, 1),
                                        Leaf<Condition_Depends>(m_attacktype != 0),
                                        Leaf<Action_AIStep>(1)
                                    ),
                                Sequence(
                                    Leaf<Condition_Depends>(m_attacktype == 1),
                                    Leaf<Condition_Timer>(m_viewFreq, false),
                                    Leaf<Action_UpdateView>(360, m_viewDis, 2, true, 0, 1f)
                                )
                            )
                        )
                    ),
                    Sequence(
                        Leaf<Condition_AIStep>(1),
                        Selector(
                            Sequence(
                                Leaf<Condition_TargetInRange>(1f),
                                Leaf<Action_UseSkill>(m_skillId, m_skillLv, m_stopToAtt == 1, false)
                            ),
                            Selector(
                                Sequence(
                                    Leaf<Condition_Depends>(m_pursuitType == 1),
                                    Leaf<Condition_Timer>(1f, false),
                                    Leaf<Action_SimpleMove>(0f, 0f, 0d, false, 0d, 0f, 0f),
                                    Leaf<Condition_FarawayFromVeryPos>(m_veryDis),
                                    Leaf<Action_MemClearTarget>(),
                                    Leaf<Action_AIStep>(2)
                                ),
                                Sequence(
                                    Leaf<Action_MemClearTarget>(),
                                    Leaf<Action_AIStep>(0)
                                )
                            )
                        )
                    ),
                    Sequence(
                        Leaf<Condition_AIStep>(2),
                        Leaf<Condition_Timer>(0.33f, false),
                        Leaf<Action_BackVeryPos>(),
                        Leaf_Not<Condition_FarawayFromVeryPos>(0.5f),
                        Leaf<Action_MoveStop>(),
                        Leaf<Action_AIStep>(0)
                    )
               );
        }
    }
}
