/*
 * State whose Exit calls the base Resume to set animator speed back to 1.
 */
namespace FSM
{
    class RoleStateHitRecover : State
    {
        public RoleStateHitRecover(int evtId)
            : base(evtId)
        {

        }

        public override void Exit(EntityBase entity)
        {
            base.Resume(entity);
        }
    }
}
