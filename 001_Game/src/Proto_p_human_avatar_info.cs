/*
 * Stores four appearance slots, head, body, gun and wing, as 16-bit values; other messages embed
 * it and call its read and write in the middle of their own fields.
 */
using Engine;

public class Proto_p_human_avatar_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public short head;
	public short body;
	public short gun;
	public short wing;
	public Proto_p_human_avatar_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		head=kByte.ReadShort();
		body=kByte.ReadShort();
		gun=kByte.ReadShort();
		wing=kByte.ReadShort();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteShort(head);
		kByte.WriteShort(body);
		kByte.WriteShort(gun);
		kByte.WriteShort(wing);
	}
}
