/*
 * Behaviour-tree action that closes on the remembered target. Shortly after being hit, the entity
 * may sidestep along a rotated line toward the target. Otherwise it moves to the target only while
 * it is outside the current skill range. It reports true in every case, including when there is no
 * target.
 */
using UnityEngine;
using Module;
using Module.Log;

namespace AI
{
    /// <summary>
    ///向目标移动
    /// </summary>
    public class Action_MoveToTarget : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {
        }
        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();
            EntityBase curTrg = memory.GetCurTarget();
            if (null == curTrg)
                return true;
            //受击位移
            if (Time.time <= memory.lastHitedTime + 0.75f)
            {
                // Clearing the hit time means each hit gives at most one sidestep roll.
                memory.lastHitedTime = 0;
                Vector3 tempPos = curTrg.position - obj.position;
                // Values run from 1 to 9999, so about 20% of hits sidestep, split evenly between
                // the two mirrored yaw rotations below.
                int rand = Random.Range(1, 10000);
                if (rand <= 2000)
                {
                    Quaternion rot;
                    if (rand <= 1000)
                    {
                        rot = new Quaternion(0, 0.3f, 0, 0.953f);
                    }
                    else
                    {
                        rot = new Quaternion(0, -0.3f, 0, 0.953f);
                    }
                    //计算目标点
                    Vector3 retPos = (rot * tempPos) + obj.position;
                    obj.MoveTo(retPos);
                    return true;
                }
            }
            //目标点
            float tempDist = Vector3.Distance(obj.position, curTrg.position);
            // Inside skill range no move order is issued, so the entity keeps its current position
            // for casting.
            if (tempDist > memory.curSkillRange)
                obj.MoveTo(curTrg.position);

            return true;
        }
    }
}
