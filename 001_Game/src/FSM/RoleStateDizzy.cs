/*
 * State whose empty Resume override leaves the animator speed and IsResume unchanged when it is
 * resumed.
 */
using UnityEngine;

namespace FSM
{
    class RoleStateDizzy : State
    {
        public RoleStateDizzy(int evtId)
            : base(evtId)
        {
        }

        public override void Resume(EntityBase entity)
        {
        }
    }
}
