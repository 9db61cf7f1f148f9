/*
 * Holds a 16-bit type plus count and buy_count as signed bytes, so each count ranges from -128 to
 * 127; read and write share that field order.
 */
using Engine;

public class Proto_p_challenge_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public short type;
	public sbyte count;
	public sbyte buy_count;
	public Proto_p_challenge_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		type=kByte.ReadShort();
		count=kByte.ReadByte();
		buy_count=kByte.ReadByte();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteShort(type);
		kByte.WriteByte(count);
		kByte.WriteByte(buy_count);
	}
}
