/*
 * Pairs one condition node with one action node under a configured order, taking its event type
 * from the condition. When the condition fires, the action runs at once, is queued through the
 * scene's DelayAction, or is skipped. The returned flag tells TriggerMgr to drop this trigger.
 */
namespace Trigger
{
	/// <summary>触发器,含条件和行为</summary>
	public class TriggerBase
	{
		public int m_order;
		/// <summary>触发器类型</summary>
		public TriggerEvent m_triggerEvent;
		/// <summary>场景</summary>
		public SceneBase m_scene;
		/// <summary>条件</summary>
		public TriggerNode m_condition;
		/// <summary>行为</summary>
		public TriggerNode m_action;

		public TriggerBase(SceneBase scene, TriggerNode condition, TriggerNode action, int order)
		{
			m_order = order;
			m_triggerEvent = condition.m_triggerEvent;
			m_scene = scene;
			m_condition = condition;
			m_action = action;
		}
		
		public void SyncOut(out int order, out string conditionStr, out string actionStr)
		{
			order = m_order;
			conditionStr = m_condition.SyncOut();
			actionStr = m_action.SyncOut();
		}
		public void SyncIn(int order, string conditionStr, string actionStr)
		{
			m_order = order;
			m_condition.SyncIn(conditionStr);
			m_action.SyncIn(actionStr);
		}

		public bool Run(TriggerEventContext context)
		{
			if (m_condition.Run(context))
			{
				//胜利的B
				if (m_action.m_id == 100)
				{
					m_scene.PlayVictorEff();
					if (m_condition.m_id != 3)
					{
						m_scene.DelayAction(2.0f, m_action, m_order);
					}
					else
					{
						// Runs the action now only when the main role has no scene, its scene is
						// not exact-sync, or the role is the judge.
						if (EntityMainRole.Instance.Scene == null || !EntityMainRole.Instance.Scene.ExactSync || EntityMainRole.Instance.IsJudge)
						{
							m_action.Run(context);
						}
					}
				}
				else
				{
					//是否需要延迟
					if (m_condition.m_delay > 0)
					{
						m_scene.DelayAction(m_condition.m_delay, m_action, m_order);
					}
					else
					{
						if (EntityMainRole.Instance.Scene == null || !EntityMainRole.Instance.Scene.ExactSync || EntityMainRole.Instance.IsJudge)
						{
							m_action.Run(context);
						}
					}
				}
			}
			return m_condition.RemoveStatus();
		}
	}
}
