/*
 * Byte-backed event kinds that a trigger reacts to; None is zero.
 */
namespace Trigger
{
	//  无，物件死亡，物件组死亡，触发器死亡，计时器时间到，机关被触碰，计数器计数
	public enum TriggerEvent : byte
	{
		None,
		ObjDead,
		GroupDead,
		TriggerDead,
		Timer,
		MechanismTouched,
		Counter,
		ObjAdd,
		StoryTouched
	}
}
