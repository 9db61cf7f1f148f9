/*
 * Asks the scene to add the trigger whose configured order is m_order, then reports success.
 */
using UnityEngine;

namespace Trigger
{
	/// <summary> 刷怪：增加触发器行为节点</summary>
	public class Action_AddTrigger : TriggerNode
	{
		public int m_order = 0;

		public override void Init(params object[] list)
		{
			m_order = (int)list[0];
		}

		public override bool Run(TriggerEventContext context)
		{
			context.scene.AddTrigger(m_order);
			return true;
		}
	}
}
