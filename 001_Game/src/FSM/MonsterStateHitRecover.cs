/*
 * State whose Exit goes through the base Resume, which sets the animator speed back to 1.
 */
namespace FSM
{
    class MonsterStateHitRecover : State
    {
        public MonsterStateHitRecover(int evtId)
            : base(evtId)
        {
            
        }

        public override void Exit(EntityBase entity)
        {
            base.Resume(entity);
        }
    }
}
