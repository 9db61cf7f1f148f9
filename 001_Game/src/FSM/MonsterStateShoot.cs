/*
 * State whose Enter does the base animator setup and then fires the animator trigger "shoot".
 */
using UnityEngine;

namespace FSM
{
    class MonsterStateShoot : State
    {
        public MonsterStateShoot(int eventId)
            : base(eventId)
        {

        }

        public override void Enter(EntityBase entity, int actionId = -1)
        {
            base.Enter(entity, actionId);

            entity.wrapAni.animator.SetTrigger("shoot");
        }
    }
}
