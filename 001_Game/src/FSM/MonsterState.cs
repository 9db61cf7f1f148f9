/*
 * State subclass that only forwards its event id to the base constructor.
 */
namespace FSM
{
    public class MonsterState : State
    {
        public MonsterState(int evtId)
            : base(evtId)
        {
        }

    }
}
