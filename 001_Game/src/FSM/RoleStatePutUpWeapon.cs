/*
 * State with no overrides, so all of its behaviour comes from the base State.
 */
namespace FSM
{
    class RoleStatePutUpWeapon : State
    {
        public RoleStatePutUpWeapon(int evtId)
            : base(evtId)
        {

        }

    }
}
