/*
 * State with no overrides, so all of its behaviour comes from the base State.
 */
namespace FSM
{
    class MonsterStateIdle : State
    {
        public MonsterStateIdle(int evtId)
            : base(evtId)
        {

        }
    }
}
