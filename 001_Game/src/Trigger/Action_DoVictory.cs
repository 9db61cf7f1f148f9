/*
 * Ends the mission: a configured 1 reports victory and any other value reports defeat. Run
 * requires the context scene to be a SceneFight, or the cast throws.
 */
namespace Trigger
{
	/// <summary>执行胜利失败</summary>
	public class Action_DoVictory : TriggerNode
	{
		public int m_bVictory = 1;

		public override void Init(params object[] list)
		{
			this.m_bVictory = (int)list[0];
		}

		public override bool Run(TriggerEventContext context)
		{
			SceneFight scene = (SceneFight)context.scene;
			scene.MissionComplete(this.m_bVictory == 1 ? true : false);
			return true;
		}
	}
}
