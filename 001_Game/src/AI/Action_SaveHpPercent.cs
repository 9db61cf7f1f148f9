/*
 * Behaviour-tree action that stores the entity's HP percentage in AI memory and then reports
 * false, unlike its neighbouring actions.
 */
namespace AI
{
	/// <summary>
	/// 保存自己的hp百分比
	/// </summary>
	public class Action_SaveHpPercent : BTNode<EntityBase>
	{
		public override void Init(params object[] list)
		{
		}
		
		public override bool Run(EntityBase obj)
		{
            AIMemory memory=obj.GetAIMemory();
            memory.SaveHpPercent();
			return false;
		}
	}
}
