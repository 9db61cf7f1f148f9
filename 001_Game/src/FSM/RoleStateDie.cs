/*
 * State with no overrides, so all of its behaviour comes from the base State.
 */
namespace FSM
{
    class RoleStateDie : State
    {
        public RoleStateDie(int evtId)
            : base(evtId)
        {
        }
    }
}
