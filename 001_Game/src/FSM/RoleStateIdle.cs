/*
 * State with no overrides, so all of its behaviour comes from the base State.
 */
namespace FSM
{
    class RoleStateIdle : State
    {
        public RoleStateIdle(int eventId)
            : base(eventId)
        {

        }
    }
}
