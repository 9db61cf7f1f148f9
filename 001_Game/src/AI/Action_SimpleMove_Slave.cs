/*
 * Movement for an entity that serves a master held in AIMemory. With no target, it holds a
 * formation slot around the master and aims at whatever the master targets. In battle, it either
 * keeps a battle slot or chases its own target on a leash of m_battle_pursuitDis, with sight
 * checks at most once per second. Follow turns the distance to the slot into a catch-up speed or a
 * teleport, and Run always reports true.
 */
using UnityEngine;
namespace AI
{
    public class Action_SimpleMove_Slave : BTNode<EntityBase>
    {
        /// <summary>
        /// Settings for the no-target state. Init reads ten values in a fixed order, the free
        /// settings first and then the battle settings.
        /// </summary>
        public float m_free_moveFreq;
        public float m_free_followDis;
        public int m_free_followDisType;
        public float m_free_followAngle;

        public float m_battle_moveFreq;
        /// <summary>
        /// A value of 1 keeps formation during battle; any other value lets the entity engage on a
        /// leash.
        /// </summary>
        public int m_battle_movetype;
        /// <summary>
        /// Leash length: beyond this distance from the master, the entity returns to a slot at this
        /// distance before engaging.
        /// </summary>
        public float m_battle_pursuitDis;
        public float m_battle_followDis;
        public int m_battle_followDisType;
        public float m_battle_followAngle;




        const float CONST_RAYCAST_INTERVAL = 1f;
        float m_nextRaycastTime;

        Quaternion rote_free;
        Quaternion rote_battle;
        Quaternion rote_zero;

        public override void Init(params object[] list)
        {
            int index = 0;

            m_free_moveFreq = (float)list[index++];
            m_free_followDis = (float)list[index++];
            m_free_followDisType = (int)list[index++];
            m_free_followAngle = (float)list[index++];

            m_battle_moveFreq = (float)list[index++];
            m_battle_movetype = (int)list[index++];
            m_battle_pursuitDis = (float)list[index++];
            m_battle_followDis = (float)list[index++];
            m_battle_followDisType = (int)list[index++];
            m_battle_followAngle = (float)list[index++];

            rote_free = Quaternion.Euler(0, m_free_followAngle, 0);
            rote_battle = Quaternion.Euler(0, m_battle_followAngle, 0);
            rote_zero = new Quaternion(0, 0, 0, 1);
        }

        /// <summary>
        /// Asks the master for a formation point and scales extra speed by how far behind the slave
        /// is. A gap of 8 or more teleports the slave, 4 to 8 adds twice its speed, 1.5 to 4 adds
        /// its speed, above 0.65 adds half its speed, and anything closer adds nothing.
        /// </summary>
        void Follow(EntityBase master, EntityBase slave, float followDis, int followDisType, Quaternion rote, float angle)
        {
            Vector3 formatPos = master.GetFormatPos(slave, angle, followDis, true);
            float dis = UtilsExtends.DistanceOnXZ(slave.position, formatPos);
            if (dis >= 8)
                slave.SetPosition(formatPos);
            else if (dis >= 4)
                slave.SetExtraSpeed(slave.Speed * 2);
            else if (dis >= 1.5f)
                slave.SetExtraSpeed(slave.Speed);
            else if (dis > 0.65f)
                slave.SetExtraSpeed(slave.Speed * 0.5f);
            else
                slave.SetExtraSpeed(0);

            // The distance is measured before any teleport, so a teleported slave still gets a
            // move order; within 0.3, no move is issued.
            if (dis >= 0.3f)
                slave.MoveTo(formatPos);
        }

        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();
            EntityBase master = memory.master;
            // Without a master, the node does nothing.
            if (master == null)
                return true;

            EntityBase target = memory.GetCurTarget();

            if (null == target)
            {
                Follow(master, obj, m_free_followDis, m_free_followDisType, rote_free,m_free_followAngle);
                // Aiming at the master's current target keeps slave and master on the same entity.
                obj.AIAimAt(master.GetAIMemory().GetCurTarget());
            }
            else
            {
                if (m_battle_movetype == 1)
                {
                    Follow(master, obj, m_battle_followDis, m_battle_followDisType, rote_battle, m_battle_followAngle);
                    obj.AIAimAt(master.GetAIMemory().GetCurTarget());
                }
                else
                {
                    float tempDist0 = Vector3.Distance(obj.position, master.position);
                    // Example: with m_battle_pursuitDis 10, a slave 12 units away returns toward a
                    // slot 10 units from the master instead of fighting.
                    if (tempDist0 >= m_battle_pursuitDis)
                    {
                        Follow(master, obj, m_battle_pursuitDis, 1, rote_zero,m_battle_followAngle);
                    }
                    else
                    {
                        //判断攻击目标是否在攻击范围内
                        float tempDis = obj.GetShootingDisToTarget(target);
                        if (tempDis > memory.curSkillRange)
                        {
                            obj.Pursuit(target);//会一直移动 补足射击位移
                        }
                        else
                        {
                            //障碍物遮挡
                            float curTime = Time.time;
                            // Sight is rechecked at most once per second; if the target is hidden,
                            // the slave pursues with the true flag and ends the tick.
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
                            // With a cached hidden target, each tick has roughly even odds of
                            // pursuing; otherwise the slave halts and aims.
                            if (!memory.canSeeTarget && Random.Range(1, 10000) <= 5000)//看不到目标
                            {
                                obj.Pursuit(target, true);
                            }
                            else
                            {
                                obj.MoveStop(true);
                                obj.AIAimAt(target);
                            }
                        }
                    }
                }
            }

            return true;
        }


    }
}
