/*
 * Base node shared by conditions and actions. Conditions set m_tobeRemoved, which RemoveStatus
 * exposes so TriggerBase.Run can tell TriggerMgr to drop the trigger.
 */
namespace Trigger
{
	public class TriggerNode : BTNode<TriggerEventContext>
	{
		protected bool m_tobeRemoved;
		public float m_delay;
		public TriggerEvent m_triggerEvent;
		public int m_id;

		public TriggerNode()
		{
			m_tobeRemoved = false;
			m_delay = 0;
			m_triggerEvent = TriggerEvent.None;
		}

		public bool RemoveStatus()
		{
			return m_tobeRemoved;
		}
	}
}
