/*
 * Behaviour-tree condition that passes only for the main role when its auto fight is on.
 */
namespace AI
{

	/// <summary>
	/// 判断是否是自动战斗
	/// </summary>
	public class Condition_IsAuto : BTNode<EntityBase>
	{
		//参数初始化
		public override void Init(params object[] list)
		{
		}

		//具体实现
		public override bool Run(EntityBase obj)
		{
			 // Any other entity fails, even if its AutoFight is set.
			 bool isAuto = obj.AutoFight != RoleConst.AUTO_FIGHT_STATE.DISABLE && obj == EntityMainRole.Instance;
			return Result(isAuto);
		}
	}
}
