/*
 * Changes a scene counter: Run passes counter id m_order and amount m_num to UpdateCounter, the
 * call Condition_Counter uses for resets.
 */
namespace Trigger
{
	/// <summary>计数器</summary>
	public class Action_Counter : TriggerNode
	{
		public int m_order = 0;
		public int m_num = 0;

		public override void Init(params object[] list)
		{
			m_order = (int)list[0];
			m_num = (int)list[1];
		}

		public override bool Run(TriggerEventContext context)
		{
			SceneBase scene = context.scene;
			scene.UpdateCounter(m_order, m_num);
			return true;
		}
	}
}
