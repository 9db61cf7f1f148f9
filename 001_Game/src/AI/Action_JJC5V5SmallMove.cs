/*
 * Behaviour-tree action that sends the entity walking back to its spawn position on every run and
 * always reports true.
 */
namespace AI
{
	/// <summary>
	/// 回出生点活动
	/// </summary>
	public class Action_JJC5V5SmallMove : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {
        }
        public override bool Run(EntityBase obj)
        {
            obj.MoveTo(obj.BornPos);
            return true;
        }


    }
}
