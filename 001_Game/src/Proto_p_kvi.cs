/*
 * Pairs a 32-bit key with a 32-bit value, written and read in that order, key first.
 */
using Engine;

public class Proto_p_kvi : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int key;
	public int value;
	public Proto_p_kvi()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		key=kByte.ReadInt();
		value=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(key);
		kByte.WriteInt(value);
	}
}
