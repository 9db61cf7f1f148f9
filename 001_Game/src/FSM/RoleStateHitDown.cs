/*
 * State whose Enter faces the entity along m_forward and clears IsResume, so Pause can freeze the
 * animator until Exit resumes it.
 */
using UnityEngine;

namespace FSM
{
    class RoleStateHitDown : State
    {
        public RoleStateHitDown(int eventId)
            : base(eventId)
        {

        }

        public override void Enter(EntityBase entity, int actionId)
        {
            base.Enter(entity, actionId);
            entity.transform.forward = m_forward;
            IsResume = false;
        }

        public override void Exit(EntityBase entity)
        {
            base.Resume(entity);
        }
    }
}
