namespace Trigger
{
	/// <summary>
	/// Condition ids of TriggerMgr's condition creators that code builds by hand: SceneBase.DelayAction
	/// runs a delayed action under a Condition_Timer, registered as condition 3.
	/// </summary>
	public static class TriggerType
	{
		public const int TriggerTimer = 3;
	}
}
