/*
 * Carries the scene, event type and named parameters of one event to trigger nodes.
 */
using System.Collections.Generic;

namespace Trigger
{
	/// <summary>行为执行的上下文（主要是条件参数）</summary>
	public class TriggerEventContext
	{
		public SceneBase scene;
		public TriggerEvent triggerEvent;
		public Dictionary<string, object> paramList;

		public TriggerEventContext()
		{
			paramList = new Dictionary<string, object>();
		}

		public object GetParam(string paramName)
		{
			// TryGetValue sets val to null on a miss, so -1 is restored; conditions compare
			// against -1.
			object val = -1;
			if (!paramList.TryGetValue(paramName, out val)) val = -1;
			return val;
		}
		public void SetParam(string paramName, object val)
		{
			paramList[paramName] = val;
		}
	}
}
