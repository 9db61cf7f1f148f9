/*
 * State with no overrides, so all of its behaviour comes from the base State.
 */
namespace FSM
{
    class RoleStatePutDownWeapon : State
    {
        public RoleStatePutDownWeapon(int evtId)
            : base(evtId)
        {

        }

    }
}
