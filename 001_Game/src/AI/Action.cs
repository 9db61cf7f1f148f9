/*
 * Defines behaviour-tree leaf actions on an EntityBase and the per-entity memory returned by
 * GetAIMemory. Each node reads its settings from the positional Init array once, then reads or
 * writes that memory on every Run. Nodes that return true or false directly ignore any inversion
 * set with Not(); only Action_ChooseTarget passes its result through Result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    #region 操作
    public class Action_AIStep : BTNode<EntityBase>
    {
        public int m_aiStep;
        public override void Init(params object[] list)
        {
            m_aiStep = (int)list[0];
        }

        public override bool Run(EntityBase obj)
        {
            var memory = obj.GetAIMemory();
            memory.aiStep = m_aiStep;
            return true;
        }
    }

    public class Action_AimAt : BTNode<EntityBase>
    {
        public int m_forcast;
        public override void Init(params object[] list)
        {
            m_forcast = (int)list[0];
        }

        public override bool Run(EntityBase obj)
        {
            var memory = obj.GetAIMemory();
            var target = memory.GetCurTarget(0);
            if (target != null 
                && target.IsUnAvailable() == false)                 
            {
                // An m_forcast of 1 passes the target entity itself to AIAimAt; any other value
                // passes only its current position. With no target, or an unavailable one, nothing
                // is aimed, yet the node still returns true.
                if (m_forcast == 1)
                {
                    obj.AIAimAt(target);
                }
                else
                {
                    obj.AIAimAt(target.position);
                }
            }
            return true;
        }
    }

    public class Action_BackHome : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {
            
        }

        public override bool Run(EntityBase obj)
        {
            obj.MoveTo(obj.BornPos);
            return true;
        }
    }

    public class Action_BackVeryPos : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {

        }

        public override bool Run(EntityBase obj)
        {
            var memory = obj.GetAIMemory();
            obj.MoveTo(memory.veryPos);
            return true;
        }
    }

   
    

    public class Action_ChooseTarget : BTNode<EntityBase>
    {
        public int m_who;
        public int m_from;
        public int m_type;
        public int m_update;
        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
            m_from = (int)list[1];
            m_type = (int)list[2];
            m_update = (int)list[3];
        }

        public override bool Run(EntityBase obj)
        {

            var memory = obj.GetAIMemory();
            // m_update is compared with 1 to form the bool flag. Success means ChooseTarget
            // returned a non-null target; through Result, a negated node succeeds instead when
            // none is found.
            var ret = memory.ChooseTarget(m_who, m_from, m_type, m_update == 1);
            return this.Result(ret != null);
        }
    }

    public class Action_DoAI : BTNode<EntityBase>
    {
        public List<float> m_hppercentRateList;
        public List<int> m_aiidList;
        public List<List<object>> m_aiparamsList;
        private List<AIBase> m_aiList;

        public override void Init(params object[] list)
        {
            m_hppercentRateList = (List<float>)list[0];
            m_aiidList = (List<int>)list[1];
            m_aiparamsList = (List<List<object>>)list[2];

            m_aiList = new List<AIBase>();
            var aimgr = AIMgr.Instance;
            // The loop runs over m_hppercentRateList's count, so m_aiidList and m_aiparamsList
            // need at least as many entries or indexing throws ArgumentOutOfRangeException. One
            // sub-AI is created per entry, once, and reused on every Run.
            for (int i = 0; i != m_hppercentRateList.Count; ++i)
            {
                m_aiList.Add(aimgr.CreateAI(m_aiidList[i], m_aiparamsList[i].ToArray()));
            }
        }

        public override bool Run(EntityBase obj)
        {
            float hppercent = obj.GetHPPercent();
            // The first entry whose threshold is at or above the current HP percent wins, so list
            // order sets priority. With [0.3, 0.7], HP 0.5 runs the second AI and HP 0.2 the
            // first; with [0.7, 0.3], HP 0.2 runs the first. Above every threshold nothing runs,
            // and the node still returns true.
            for (int i = 0; i != m_hppercentRateList.Count; ++i)
            {
                if (hppercent <= m_hppercentRateList[i])
                {
                    m_aiList[i].Run(obj);
                    break;
                }
            }
            return true;
        }
    }

    public class Action_JJC5V5Flee : BTNode<EntityBase>
    {
        private float m_hitedMoveAngle = 90;
        public static Vector3[] camp1Pos = new Vector3[]
        {
            new Vector3(-67,0,170),
            new Vector3(-67,0,170),
            new Vector3(-67,0,170)
        };

        public static Vector3[] camp2Pos = new Vector3[]
        {
            new Vector3(-68,0,102),
            new Vector3(-68,0,102),
            new Vector3(-68,0,102)
        };

        private Vector3 m_targetPos;
        private int m_FleeType;

        float QuaY_HitedMove;
        float QuaW_HitedMove;

        /// <summary>
        /// The Y and W components are the sine and cosine of half the angle (angle*PI/360), which
        /// makes a rotation of m_hitedMoveAngle degrees about Y. For 90 degrees both are about
        /// 0.7071.
        /// </summary>
        public override void Init(params object[] list)
        {
            QuaY_HitedMove = (float)Math.Sin(m_hitedMoveAngle * Math.PI / 360);
            QuaW_HitedMove = (float)Math.Cos(m_hitedMoveAngle * Math.PI / 360);
        }

        public override bool Run(EntityBase obj)
        {
            var memory = obj.GetAIMemory();
            if (memory.jjcHasFlee)
            {
                memory.jjcForceAttack = true;
                return false;
            }
            if (!memory.jjcWillFlee)
            {
                memory.jjcWillFlee = true;
                // This is decided once per memory. Range(0,10) returns 0..9, so 3..9 (7 in 10) go
                // on to flee. 0..2 (3 in 10) set jjcHasFlee and fail, after which every run only
                // sets jjcForceAttack.
                int continueFleeRandom = UnityEngine.Random.Range(0, 10);
                if (continueFleeRandom > 2)
                {
                    memory.jjcHasFlee = false;
                }
                else
                {
                    memory.jjcHasFlee = true;
                    return false;
                }
            }
            float cur_time = Time.time;
            int curCamp =obj.camp;
            if (memory.jjcFleeType != 0)
            {
                float distance = UtilsExtends.DistanceOnXZ(obj.position, memory.jjcFleePos);
                // Until the entity is within 0.5 on the XZ plane, control falls through to the
                // MoveTo below and returns true. On arrival it stops, marks the flee finished, and
                // holds for 20 seconds of Time.time.
                if (!memory.jjcFleeFinished)
                {
                    if (distance <= 0.5)
                    {
                        obj.MoveStop();
                        memory.jjcFleeFinished = true;
                        memory.jjcFleeEndTime = cur_time + 20;
                        return true;
                    }
                }
                else
                {
                    if (memory.jjcFleeFinished)
                    {
                        if (cur_time <= memory.jjcFleeEndTime)
                        {
                            // During the hold, lastHitedTime is zeroed on every run.
                            // Range(1,10000) gives 1..9999, so a sidestep happens on 100 in 9999
                            // runs, about 1%.
                            memory.lastHitedTime = 0;
                            int rand = UnityEngine.Random.Range(1, 10000);
                            int changerate = 100;                            
                            if (rand <= changerate)
                            {
                                var target = memory.GetCurTarget(0);
                                if (target == null)
                                {
                                    return false;
                                }
                                Vector3 dir = target.position - obj.position;
                                dir.y = 0;
                                if (dir == Vector3.zero)
                                {
                                    dir = Vector3.back * 0.2f;
                                }

                                Quaternion qua;
                                // Range(1,10) gives 1..9, so the positive rotation is used for
                                // 1..5 (5 in 9) and the mirrored one otherwise.
                                if (UnityEngine.Random.Range(1, 10) <= 5)
                                {
                                    qua = new Quaternion(0, QuaY_HitedMove, 0, QuaW_HitedMove);
                                }
                                else
                                {
                                    qua = new Quaternion(0, -1 * QuaY_HitedMove, 0, QuaW_HitedMove);
                                }

                                // The destination is the entity's position plus half of the
                                // flattened vector to the target, rotated sideways. IsPosAvailable
                                // may replace dst through its out argument, and the move is issued
                                // only when it returns true. Every run after the flee finishes
                                // returns false.
                                var dst = qua * dir / 2 + obj.position;
                                if (UtilsExtends.IsPosAvailable(dst, out dst))
                                {
                                    obj.MoveTo(dst);
                                }

                                return false;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            memory.jjcForceAttack = true;
                            return false;
                        }
                    }
                }                                            
            }
            else
            {
                // Range(1,3) yields 1 or 2, so index 0 or 1 of the camp's array is used: camp 11
                // selects camp1Pos and any other camp camp2Pos. Storing choice makes jjcFleeType
                // non-zero, so later runs take the distance branch above.
                int choice = UnityEngine.Random.Range(1, 3);
                if (curCamp == 11) memory.jjcFleePos = camp1Pos[choice - 1];
                else memory.jjcFleePos = camp2Pos[choice - 1];
                memory.jjcFleeType = choice;
            }                                                                   
            obj.MoveTo(memory.jjcFleePos);
            return true;
        }
    }
    #endregion
}
