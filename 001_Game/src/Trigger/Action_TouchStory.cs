/*
 * Opens a story when its trigger fires: Run asks CopyStoryManager to show story m_storyId, passing
 * -1 as the second argument, and returns true.
 */
using UnityEngine;
using PCustom;
using Utility;
using LitJson;
using Engine;
using Engine.Utility;

namespace Trigger
{
	/// <summary> 剧情：创建剧情</summary>
	public class Action_TouchStory : TriggerNode
	{
		public int m_storyId = 0;
		public int m_postype = 0;

		public override void Init(params object[] list)
		{
			m_storyId = (int)list[0];
			m_postype = (int)list[1];
		}

		public override bool Run(TriggerEventContext context)
		{
			CopyStoryManager.Instance.Show(m_storyId, -1);
			return true;
		}
	}
}
