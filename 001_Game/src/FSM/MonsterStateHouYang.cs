/*
 * State with no overrides, so all of its behaviour comes from the base State.
 */
using UnityEngine;

namespace FSM
{
    class MonsterStateHouYang : State
    {
        public MonsterStateHouYang(int evtId)
            : base(evtId)
        {
            
        }
    }
}
