/*
 * State with no overrides, so all of its behaviour comes from the base State.
 */
namespace FSM
{
    class MonsterStateDie : State
    {
        public MonsterStateDie(int evtId)
            : base(evtId)
        {
        }
    }
}
