/*
 * Per-tick movement logic for a fighting entity. Run picks one behaviour in priority order: a
 * possible sidestep just after being hit, then a flee to a probed open point while the target is
 * too close, then closing in or holding position in range with sight checks, dodging and aiming.
 * Flee progress is kept in AIMemory (fleeToPos and fleeEndTime), while the throttle timers live on
 * the node. Init must run before Run because it precomputes the rotation tables that Run reads.
 */
using UnityEngine;

namespace AI
{
    /// <summary>
    /// 简单移动
    /// </summary>
    public class Action_SimpleMove : BTNode<EntityBase>
    {
        /// <summary>
        /// Fraction of the current skill range inside which the entity flees; a value of 0 or less
        /// disables fleeing.
        /// </summary>
        public float m_fleeRate;
        /// <summary>
        /// Length of a flee episode in seconds; with a floor of 1, it also sizes each flee step.
        /// </summary>
        public float m_fleeTime;
        public double m_fleeAngle;
        public bool m_bHitedMove;   //受击位移
        public double m_hitedMoveAngle;
        public float m_dodgeradius;
        public float m_aimRate;

        /// <summary>
        /// Number of flee directions probed; they are 36 degrees apart, so ten tries cover a full
        /// circle.
        /// </summary>
        const int m_fleeTryN = 10;
        const float CONST_RAYCAST_INTERVAL = 1f;
        const float CONST_DODGE_INTERVAL = 1f;

        //总结果计算缓存
        float QuaY_HitedMove;
        /// <summary>
        /// Together with the Y term above, these hold the y and w parts of a yaw quaternion (sine
        /// and cosine of half the angle), cached so Run does no trigonometry.
        /// </summary>
        float QuaW_HitedMove;
        float[] QuaY_Flee;
        float[] QuaW_Flee;


        float m_nextRaycastTime = 0f;
        float m_nextDodgeTime = 0f;
        float m_nextAimTime = 0f;

        public override void Init(params object[] list)
        {
            m_fleeRate = (float)list[0];
            m_fleeTime = (float)list[1];
            m_fleeAngle = (double)list[2];
            m_bHitedMove = (bool)list[3];
            m_hitedMoveAngle = (double)list[4];
            m_dodgeradius = (float)list[5];
            m_aimRate = (float)list[6];

            
            // Dividing by 360 rather than 180 halves the angle, as a quaternion requires. For
            // example, an m_hitedMoveAngle of 90 gives y = w ≈ 0.707, which is a 90-degree turn.
            QuaY_HitedMove = (float)System.Math.Sin(m_hitedMoveAngle * System.Math.PI / 360);
            QuaW_HitedMove = (float)System.Math.Cos(m_hitedMoveAngle * System.Math.PI / 360);
            
            QuaY_Flee = new float[m_fleeTryN];
            QuaW_Flee = new float[m_fleeTryN];
            for (int i = 0; i != m_fleeTryN; i++)
            {
                // Entry i turns by m_fleeAngle + 36·i. With m_fleeAngle 180, the first try points
                // straight away from the target, and the next ones point at 216, 252 and so on.
                QuaY_Flee[i] = (float)System.Math.Sin((m_fleeAngle + 36 * i) * System.Math.PI / 360);
                QuaW_Flee[i] = (float)System.Math.Cos((m_fleeAngle + 36 * i) * System.Math.PI / 360);
            }
        }

        public override bool Run(EntityBase obj)
        {
            // A player who is steering by hand keeps control, and the AI issues nothing.
            if (obj.entityType == (int)SEntityType.ENTITY_PLAYER && obj.IsPlayerControlMove())
                return true;

            AIMemory memory = obj.GetAIMemory();

            EntityBase target = memory.GetCurTarget();

            if (null == target)
            {
                // Without a target, only the main role moves, heading to its navigation point;
                // other entities get no move order.
                if (obj == EntityMainRole.Instance)//走到目标点
                {
                    EntityMainRole.Instance.MoveToNavPos();
                }
                return true;
            }

            Vector3 dir = target.position - obj.position;

            dir.y = 0;
            // Standing exactly on the target would give a zero direction that rotations cannot
            // turn, so a fixed backward vector is used instead.
            if (dir == Vector3.zero)
            {
                dir = Vector3.back * 3;
            }

            Quaternion rot = default(Quaternion);
            float curTime = Time.time;
            //受击位移
            if (curTime >= memory.fleeEndTime && m_bHitedMove && curTime <= memory.lastHitedTime + 0.75f)
            {
                // A sidestep happens only when the entity is not mid-flee, sidestepping is
                // enabled, and the last hit was within 0.75 s; clearing the hit time gives one
                // roll per hit.
                memory.lastHitedTime = 0;
                int rand = Random.Range(1, 10000);
                // Rolls run from 1 to 9999, so other entities sidestep about half the time, and
                // players (threshold 10000) sidestep on every hit. The lower half of the threshold
                // turns one way and the upper half the other way.
                int prob = 5000;
                if(obj.entityType == (int)SEntityType.ENTITY_PLAYER)
                    prob = 10000;
                if (rand <= prob)
                {
                    if (rand <= prob * 0.5f)
                    {
                        rot.Set(0, QuaY_HitedMove, 0, QuaW_HitedMove);
                    }
                    else
                    {
                        rot.Set(0, -1 * QuaY_HitedMove, 0, QuaW_HitedMove);
                    }
                    //计算目标点
                    Vector3 tempPos = rot * dir / 2;
                    Vector3 retPos = tempPos + obj.position;
                    if (UtilsExtends.IsPosAvailable(retPos, out retPos))
                    {
                        obj.MoveTo(retPos);
                    }
                    return true;
                }
            }
            
            //逃脱逻辑
            float tempDis = obj.GetShootingDisToTarget(target);
            // Example: with a skill range of 10 and m_fleeRate 0.5, the entity flees whenever the
            // shooting distance is 5 or less.
            if (m_fleeRate > 0 && tempDis <= memory.curSkillRange * m_fleeRate)
            {
                memory.canSeeTarget = true;
                //请求路点未达 继续请求
                bool isUpdateFlee = true;

                // A zero fleeToPos means no flee waypoint is active; otherwise the entity keeps
                // walking until it is within 0.5 of the waypoint.
                if (memory.fleeToPos != Vector3.zero)
                {
                    float tempt = Vector3.Distance(obj.position, memory.fleeToPos);
                    if (tempt > 0.5f)
                    {
                        obj.MoveTo(memory.fleeToPos);
                        return true;
                    }
                    else
                    {
                        memory.fleeToPos = Vector3.zero;
                        // On arrival, an expired episode ends and control falls through to the
                        // chase logic below, while an episode still running picks a fresh
                        // waypoint.
                        if (curTime >= memory.fleeEndTime)
                        {
                            memory.fleeEndTime = 0;
                            isUpdateFlee = false;
                        }
                        else
                        {
                            isUpdateFlee = true;
                        }
                    }
                }

                if (isUpdateFlee)
                {
 
                    Vector3 retPos = Vector3.zero;
                    // Example: speed 5 and m_fleeTime 2 give a 6-unit step; an m_fleeTime below 1
                    // is treated as 1.
                    float maxDis = obj.Speed * System.Math.Max(1, m_fleeTime) * 0.6f;//预测距离
                    int rand = Random.Range(1, 10000);
                    // A random sign mirrors the sweep, so either side may be tried first.
                    int rot0 = rand <= 5000 ? 1 : -1;
                    for (int i = 0; i != m_fleeTryN; i++)
                    {
                        rot.Set(0, rot0 * QuaY_Flee[i], 0, QuaW_Flee[i]);
                        //计算索引距离的目标点
                        Vector3 tempPos = (rot * dir).normalized;
                        retPos = tempPos * maxDis + obj.position;
                        Vector3 retPos2 = tempPos * (maxDis + 1) + obj.position;
                        // A direction is accepted only if both the point and a point one unit
                        // beyond it pass IsPosAvailable. If all ten directions fail, the target's
                        // own position becomes the waypoint.
                        if (UtilsExtends.IsPosAvailable(retPos, out retPos) && UtilsExtends.IsPosAvailable(retPos2, out retPos2))
                        {
                            break;
                        }
                        else if (i + 1 >= m_fleeTryN)
                        {
                            retPos = target.position;
                        }
                    }

                    memory.fleeToPos = retPos;
                    obj.MoveTo(retPos);
                    // The end time is set only once per episode, so later waypoints do not extend
                    // it.
                    if (m_fleeTime > 0 && memory.fleeEndTime == 0)
                        memory.fleeEndTime = curTime + m_fleeTime;
                    return true;
                }
            }
            // Outside flee range, any flee state is dropped so that the next flee starts fresh.
            memory.fleeToPos = Vector3.zero;
            memory.fleeEndTime = 0;
            //目标点
            tempDis = obj.GetShootingDisToTarget(target);
            if (tempDis > memory.curSkillRange)
            {
                // With a skill range of 0 or less, no move is issued.
                if (memory.curSkillRange > 0)
                {
                    if (obj == EntityMainRole.Instance)
                        obj.Pursuit(target);
                    else
                    {
                        // Entities other than the main role vary their approach: rolls 1 to 1800
                        // (about 18%) head for the forecast position, 1801 to 8250 (about 65%)
                        // pursue, and the rest (about 17%) stop.
                        int rand = Random.Range(1, 10000);
                        if (rand <= 1800)
                        {
                            Vector3 forctPos = target.GetForcastPos(obj);
                            if (forctPos != target.position)
                                obj.MoveTo(forctPos);
                        }
                        else if (rand <= 8250)
                            obj.Pursuit(target);
                        else
                            obj.MoveStop(true);
                    }
                }
            }
            else
            {
                // Sight is checked at most once every CONST_RAYCAST_INTERVAL seconds; between
                // checks, the cached memory.canSeeTarget decides what to do.
                if (curTime >= m_nextRaycastTime)
                {
                    m_nextRaycastTime = curTime + CONST_RAYCAST_INTERVAL;
                    Vector3 pickPos;
                    if (!obj.CanSee(target.position, out pickPos))
                    {
                        memory.canSeeTarget = false;
                        obj.Pursuit(target, true);
                        return true;
                    }
                    else
                        memory.canSeeTarget = true;
                }
                // While the target is hidden, each tick has roughly even odds of the true-flagged
                // Pursuit.
                if (!memory.canSeeTarget && Random.Range(1, 10000) <= 5000)//看不到目标
                {
                    obj.Pursuit(target, true);
                }
                else
                {
                    obj.Pursuit(target);
                    //躲避
                    if (m_dodgeradius > 0)
                    {

                        // Wander is called at most once per CONST_DODGE_INTERVAL while dodging is
                        // enabled.
                        if (curTime >= m_nextDodgeTime)
                        {
                            m_nextDodgeTime = curTime + CONST_DODGE_INTERVAL;
                            obj.Wander();
                        }

                    }
                    //没有瞬发的需要瞄准
                    if (m_aimRate > 0 && curTime >= m_nextAimTime)
                    {
                        // Aiming repeats every m_aimRate seconds; a value of 0 disables it.
                        m_nextAimTime = curTime + m_aimRate;
                        obj.AIAimAt(target);
                    }
                }
            }

            return true;
        }

    }
}
