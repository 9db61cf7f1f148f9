/*
 * State with an empty Execute override, so nothing runs on each tick.
 */
using UnityEngine;

namespace FSM
{
    class RoleStateRush : State
    {
        public RoleStateRush(int evtId)
            : base(evtId)
        {
        }

        public override void Execute(EntityBase entity, float dt)
        {
            
        }

    }
}
