/*
 * Concrete buff classes that turn positional parameters into behaviour trees. SetParams unboxes
 * each entry by its position in the list CreateBuff built, config params first and extras after. A
 * wrong element type throws InvalidCastException, and a list that is too short throws
 * IndexOutOfRangeException. Each BT is a Sequence that first checks the current event and then
 * runs actions. The ETBStatus classes act only on Init, which ObjBuffMgr.AddBuff runs once when
 * the buff is added. The Settle classes register Hit or Hited through AddEvent and end with
 * Action_TriggerCount, so a configured maxTriggerCount can expire them in HandleEvent.
 */
using Engine;
using Game;
using UnityEngine;

namespace Buff
{
    /// <summary>
    /// The only parameter, m_who, is passed through to the status action next to the BATI logic
    /// type.
    /// </summary>
    public class Buff_ETBStatus_BATI : BuffBase
    {
        public int m_who;
        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
        }
        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI, m_who)
                );
        }
    }

    public class Buff_ETBStatus_BOUND : BuffBase
    {
        public int m_who;
        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
        }
        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BOUND, m_who)
                );
        }
    }

    public class Buff_ETBStatus_DIZZY : BuffBase
    {
        public int m_who;
        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
        }
        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_DIZZY, m_who)
                );
        }
    }

    /// <summary>
    /// Launches the owner toward a point computed from the caster when parameters are set.
    /// Parameters, in order: distance, height, angle, fly time, hold time, then a reference point
    /// (vX, vY, vZ).
    /// </summary>
    public class Buff_ETBStatus_Floating : BuffBase
    {
        public float m_dis;
        public float m_height;
        public float m_angle;
        public float m_flyT;
        public float m_holdT;

        public float m_vX;
        public float m_vY;
        public float m_vZ;

        public override void SetParams(params object[] list)
        {
            var idx = 0;
            m_dis = (float)list[idx++];
            m_height = (float)list[idx++];
            m_angle = (float)list[idx++];

            m_flyT = (float)list[idx++];
            m_holdT = (float)list[idx++];
            m_vX = (float)list[idx++];
            m_vY = (float)list[idx++];
            m_vZ = (float)list[idx++];

            // The destination needs the caster, which CreateBuff assigns before calling SetParams;
            // with no caster, m_topos stays at Vector3.zero.
            if (null != caster)
            {
                var topos = new Vector3(m_vX, m_vY, m_vZ);

                var forward = caster.forward;
                forward.y = 0f;
                bool fly = true;
                // A negative angle makes a cone of half-width -m_angle around the caster's
                // flattened forward. A reference point inside the cone is aimed at directly.
                // Otherwise a random yaw is chosen from half that width: -60 gives a direct aim
                // within 60°, else a yaw in [-30, 30].
                if (m_angle < 0f)
                {
                    if (UtilsExtends.AngleOnXZ(forward, topos - caster.position) < -m_angle)
                    {
                        forward = topos - caster.position;
                        fly = false;
                    }
                    else
                    {
                        m_angle /= 2f;
                        m_angle = Random.Range(m_angle, -m_angle);
                    }
                }
                // Flattened again because the direct aim vector can carry a vertical part from the
                // reference point.
                forward.y = 0f;

                // A non-negative angle rotates forward by exactly that yaw; a direct aim is not
                // rotated.
                if (fly)
                {
                    var q = Quaternion.Euler(0f, m_angle, 0f);
                    forward = q * forward;
                }
                // Destination = caster position + m_dis along the horizontal direction + m_height
                // straight up.
                m_topos = caster.position + forward.normalized * m_dis + Vector3.up * m_height;
            }
        }

        /// <summary>
        /// Written in SetParams and read by BT, so the tree only carries the computed destination
        /// if it is built after SetParams.
        /// </summary>
        private Vector3 m_topos = Vector3.zero;
        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_FLOATING, 2, m_flyT, m_holdT, m_topos.x, m_topos.y, m_topos.z)
                );
        }
    }

    /// <summary>
    /// Parameters in order: who, distance, time, then a direction or point (dx, dy, dz), all passed
    /// to the action in the same order.
    /// </summary>
    public class Buff_ETBStatus_HIT_BACK : BuffBase
    {
        public int m_who;
        public float m_dis;
        public float m_time;
        public float m_dx;
        public float m_dy;
        public float m_dz;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_dis = (float)list[1];
            m_time = (float)list[2];
            m_dx = (float)list[3];
            m_dy = (float)list[4];
            m_dz = (float)list[5];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HIT_BACK, m_who, m_dis, m_time, m_dx, m_dy, m_dz)
                );
        }
    }

    /// <summary>
    /// Parameters in order: who, then dx and dz.
    /// </summary>
    public class Buff_ETBStatus_HIT_DOWN : BuffBase
    {
        public int m_who;
        public float m_dx;
        public float m_dz;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_dx = (float)list[1];
            m_dz = (float)list[2];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HIT_DOWN, m_who, m_dx, m_dz)
                );
        }
    }

    /// <summary>
    /// Parameters in order: who, distance, height, time, an int distype, then dx, dy, dz; distype
    /// is read fifth but passed to the action last.
    /// </summary>
    public class Buff_ETBStatus_HIT_FLY : BuffBase
    {
        public int m_who;
        public float m_dis;
        public float m_height;
        public float m_time;
        public int m_distype;
        public float m_dx;
        public float m_dy;
        public float m_dz;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_dis = (float)list[1];
            m_height = (float)list[2];
            m_time = (float)list[3];
            m_distype = (int)list[4];
            m_dx = (float)list[5];
            m_dy = (float)list[6];
            m_dz = (float)list[7];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HIT_FLY, m_who, m_dis, m_height, m_time, m_dx, m_dy, m_dz, m_distype)
                );
        }
    }

    /// <summary>
    /// The only parameter, m_who, is passed through with the HIT_RECOVER logic type.
    /// </summary>
    public class Buff_ETBStatus_HIT_RECOVER : BuffBase
    {
        public int m_who;
        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
        }
        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HIT_RECOVER, m_who)
                );
        }
    }

    /// <summary>
    /// The only parameter, m_who, is passed through with the HOUYANG logic type.
    /// </summary>
    public class Buff_ETBStatus_HouYang : BuffBase
    {
        public int m_who;
        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
        }
        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HOUYANG, m_who)
                );
        }
    }

    /// <summary>
    /// On Hit, the percent, fixed and final-percent values fill the first three of the thirteen
    /// settle slots, and all other slots are zero. The trigger counter runs after the settle step
    /// in the Sequence.
    /// </summary>
    public class Buff_Settle_AmplifyDamage : BuffBase
    {
        public float m_percentVal;
        public float m_fixVal;
        public float m_finalPercentVal;
        public override void SetParams(params object[] list)
        {
            m_percentVal = (float)list[0];
            m_fixVal = (float)list[1];
            m_finalPercentVal = (float)list[2];
            AddEvent(BuffEvent.Hit);
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Hit),
                Leaf<Action_UpdateSettle_Hp>(m_percentVal, m_fixVal, m_finalPercentVal, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f),
                Leaf<Action_TriggerCount>()
                );
        }
    }

    /// <summary>
    /// On Hited, the same three values fill slots ten to twelve of the thirteen settle slots, and
    /// all other slots are zero. The counter then runs so maxTriggerCount can limit how many
    /// counters fire.
    /// </summary>
    public class Buff_Settle_Counter : BuffBase
    {
        public float m_percentVal;
        public float m_fixVal;
        public float m_finalPercentVal;
        public override void SetParams(params object[] list)
        {
            m_percentVal = (float)list[0];
            m_fixVal = (float)list[1];
            m_finalPercentVal = (float)list[2];

            AddEvent(BuffEvent.Hited);
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Hited),
                Leaf<Action_UpdateSettle_Hp>(0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, m_percentVal, m_fixVal, m_finalPercentVal, 0f),
                Leaf<Action_TriggerCount>()
                );
        }
    }
}
