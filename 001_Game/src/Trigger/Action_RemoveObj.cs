/*
 * Removes a scene object by order. An m_order of 0 or below instead plays the death animation of
 * the entity stored under "trigger" in the event context, if there is one.
 */
namespace Trigger
{
	/// <summary> 刷怪：删除物件行为节点</summary>
	public class Action_RemoveObj : TriggerNode
	{
		public int m_order = 0;

		public override void Init(params object[] list)
		{
			m_order = (int)list[0];
		}

		public override bool Run(TriggerEventContext context)
		{
			if (m_order <= 0)
			{
				EntityBase trigger = context.GetParam("trigger") as EntityBase;
				if (trigger != null)
				{
					trigger.AniDie();
				}
				return true;
			}

			SceneBase scene = context.scene;
			scene.RemoveObj(m_order);
			return true;
		}
	}
}
