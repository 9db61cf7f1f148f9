/*
 * State whose empty Resume override leaves the animator speed and IsResume untouched when it is
 * resumed.
 */
using UnityEngine;

namespace FSM
{
    class MonsterStateDizzy : State
    {
        public MonsterStateDizzy(int evtId)
            : base(evtId)
        {
        }

        public override void Resume(EntityBase entity)
        {
        }

    }
}
