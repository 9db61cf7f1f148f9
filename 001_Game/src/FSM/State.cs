/*
 * Base class of every role and monster state shown. The constructor loads priority, flags and
 * animator layer from DataEntry.fsmModel, and Enter writes the action id into that layer's
 * animator parameter. SetImpluse stores the impulse and facing that hit states read, and IsResume
 * decides whether Pause may freeze the animator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FSM
{
    public class State
    {
        /// <summary>
        /// Action ids that Enter raises by 1000 for an EntityPlayer whose CurrentWeaponType is
        /// even.
        /// </summary>
        public static List<int> ACT_ID_MIGHT_NEED_TO_PLUS_1000 = new List<int>() {
            1,2,3,4,5,6,7,8,9
        };

        public enum ANIMATOR_LAYER
        {
            UP = 1,
            DOWN = 2,
            ALL = 3,
        }

        public int EventId;
        public int Priority;
        public bool External;
        public bool CanDelay;
        public bool CanInterrupt;
        public ANIMATOR_LAYER Layer = ANIMATOR_LAYER.ALL;
        /// <summary>
        /// False while a subclass holds the entity in a hit reaction. Pause only freezes the
        /// animator while it is false, and Resume sets it back to true.
        /// </summary>
        protected bool IsResume = false;
        
        protected Vector3 m_impluse = Vector3.zero;
        protected Vector3 m_forward = Vector3.zero;
            
        public State(int eventId)
        {
            EventId = eventId;

            // Without the model, only EventId is set and the rest keep their defaults: priority 0,
            // all flags false, layer ALL.
            if (DataEntry.fsmModel == null)
                return;
            StateVo vo = DataEntry.fsmModel.GetStateVo(eventId);
            Priority = vo.priority;
            External = vo.external == 1;
            CanDelay = vo.delay == 1;
            CanInterrupt = vo.interrupt == 1;
            // "all" maps to ALL, "up" maps to UP, and any other text maps to DOWN.
            Layer = vo.layer == "all" ? ANIMATOR_LAYER.ALL : 
                (vo.layer == "up" ? ANIMATOR_LAYER.UP : ANIMATOR_LAYER.DOWN);
        }

        public virtual void Enter(EntityBase entity, int actionId = -1)
        {
            if (entity == null || entity.wrapAni == null)
                return;

            int realActionId;
            // An actionId of -1 means the state plays its own event id.
            if (actionId == -1)
            {
                realActionId = EventId;
            }
            else
            {
                realActionId = actionId;
            }

            EntityPlayer role = entity as EntityPlayer;
            if(role != null)
            {
                // Even weapon types, including 0, shift ids 1 to 9 by 1000: id 3 becomes 1003,
                // while id 10 stays 10.
                if(role.CurrentWeaponType % 2 == 0)
                {    
                    if(ACT_ID_MIGHT_NEED_TO_PLUS_1000.IndexOf(realActionId) >= 0)
                    {
                        realActionId += 1000;
                    }                        
                }
            }

            // Only UP writes "UpEvent". DOWN and ALL both write "BaseEvent".
            if (Layer == ANIMATOR_LAYER.UP)
            {
                entity.wrapAni.SetInteger("UpEvent", realActionId);
            }
            else
            {
                entity.wrapAni.SetInteger("BaseEvent", realActionId);
            }
        }
        /// <summary>
        /// 切换动画，例如在连击过程中，普攻从1连击变成2连击
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="actionId"></param>
        public virtual void SwapAnimation(EntityBase entity, int actionId)
        {
            if (entity == null || entity.wrapAni == null)
                return;

            // Unlike Enter, this writes the id as given, with no 1000 shift for players.
            if (Layer == ANIMATOR_LAYER.UP)
            {
                entity.wrapAni.SetInteger("UpEvent", actionId);
            }
            else
            {
                entity.wrapAni.SetInteger("BaseEvent", actionId);
            }
        }

        public virtual void Execute(EntityBase entity, float dt)
        {
        }

        public virtual void Exit(EntityBase entity)
        {            

        }   

        public virtual void HitFly(EntityBase entity, float dis, float height, Vector3 dir, float t, int distype)
        {
        }

        public virtual void HitBack(EntityBase entity, float dis, Vector3 dir, float t)
        {
        }

        public virtual void SetImpluse(float impluseX, float impluseY, float impluseZ)
        {
            m_impluse.Set(impluseX, impluseY, impluseZ);

            // Facing is the reverse of the impulse in the horizontal plane: impulse (2, 1, -3)
            // gives forward (-2, 0, 3).
            m_forward.Set(-impluseX, 0, -impluseZ);
        }

        public virtual void Pause(EntityBase entity)
        {
            if (!IsResume)
            {
                entity.wrapAni.animator.speed = 0;
            }
        }

        public virtual void Resume(EntityBase entity)
        {
            IsResume = true;
            // IsResume is set even when there is no animator to restart.
            if (entity.wrapAni.animator != null)
            {
                entity.wrapAni.animator.speed = 1;
            }
        }
    }

}
