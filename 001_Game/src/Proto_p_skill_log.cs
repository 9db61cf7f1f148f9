/*
 * Counts uses of one skill: a 32-bit skillId followed by a 16-bit count, read and written in that
 * order.
 */
using Engine;

public class Proto_p_skill_log : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int skillId;
	public short count;
	public Proto_p_skill_log()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		skillId=kByte.ReadInt();
		count=kByte.ReadShort();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(skillId);
		kByte.WriteShort(count);
	}
}
