/*
 * State whose Enter runs the base animator setup, then fires the animator trigger "shoot".
 */
using UnityEngine;

namespace FSM
{
    class RoleStateShoot : State
    {
        public RoleStateShoot(int evtId)
            : base(evtId)
        {

        }

        public override void Enter(EntityBase entity, int actionId = -1)
        {
            base.Enter(entity, actionId);
            entity.wrapAni.animator.SetTrigger("shoot");
        }
    }
}
