/*
 * Starts a story script in Lua: Init builds the script name once (an argument of 12 gives
 * "script12_conf"), and every Run dispatches it with C2L_PLAYSTORY.
 */
using Engine;
using Engine.Utility;

namespace Trigger
{
	/// <summary>执行剧情脚本</summary>
	public class Action_DoStoryScript : TriggerNode
	{
		public string m_storyName;

		public override void Init(params object[] list)
		{
			m_storyName = string.Format("script{0}_conf", list[0].ToString());
		}

		public override bool Run(TriggerEventContext context)
		{
			GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_PLAYSTORY, m_storyName);
			return true;
		}
	}
}
