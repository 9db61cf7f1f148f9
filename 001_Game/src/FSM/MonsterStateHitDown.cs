/*
 * State whose Enter faces the entity along m_forward, which SetImpluse sets, and clears IsResume
 * so Pause can freeze the animator until Exit resumes it.
 */
using UnityEngine;

namespace FSM
{
    class MonsterStateHitDown : State
    {
        public MonsterStateHitDown(int eventId)
            : base(eventId)
        {

        }

        public override void Enter(EntityBase entity, int actionId = -1)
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
