/*
 * State whose Execute calls EntityPlayer.MoveRolling with dt on every tick. The entity must be an
 * EntityPlayer, since the as-cast yields null otherwise. Enter adds nothing to the base.
 */
using UnityEngine;

namespace FSM
{
    class RoleStateRoll : State
    {
        public RoleStateRoll(int eventId)
            : base(eventId)
        {
            
        }

        public override void Enter(EntityBase entity, int actionId = -1)
        {
            base.Enter(entity, actionId);
        }

        public override void Execute(EntityBase entity, float dt)
        {
            (entity as EntityPlayer).MoveRolling(dt);            
        }
    }
}
