/*
 * Asks the scene to remove group m_group through RemoveObjByGroup; Run always returns true.
 */
namespace Trigger
{
	/// <summary> 删除分组</summary>
	public class Action_RemoveObjGroup : TriggerNode
	{
		public int m_group = 0;

		public override void Init(params object[] list)
		{
			m_group = (int)list[0];
		}

		public override bool Run(TriggerEventContext context)
		{
			SceneBase scene = context.scene;
			scene.RemoveObjByGroup(m_group);
			return true;
		}
	}
}
