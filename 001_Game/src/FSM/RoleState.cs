/*
 * State subclass that only forwards its event id to the base constructor.
 */
namespace FSM
{
    public class RoleState : State
    {

        public RoleState(int evtId)
            : base(evtId)
        {
        }
    }
}
