/*
 * Returns an empty Parallel and ignores its parameters, so an entity with this AI runs no leaves.
 */
namespace AI
{
    public class AI_NONE : AIBase
    {
        /*
		 * ainame=AI_NONE
		 */
        public override void SetParams(object[] list)
        {
        }
        /*
		 * Parallel
		 */
        protected override BTNode<EntityBase> BT()
        {
            return Parallel(
                );
        }
    }
}
