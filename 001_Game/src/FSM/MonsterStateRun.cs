/*
 * State whose Execute calls EntityMonster.MovingUpdate with dt on every tick. The entity must be
 * an EntityMonster, or the as-cast yields null.
 */
using UnityEngine;

namespace FSM
{
    class MonsterStateRun : State
    {
        public MonsterStateRun(int evtId)
            : base(evtId)
        {
            
        }

        public override void Execute(EntityBase entity, float dt)
        {
            (entity as EntityMonster).MovingUpdate(dt);
        }
    }
}
