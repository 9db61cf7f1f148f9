/*
 * Pairs a type and num as two 32-bit integers, serialized type first and parsed back in that same
 * order.
 */
using Engine;

public class Proto_p_team_fight_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int type;
	public int num;
	public Proto_p_team_fight_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		type=kByte.ReadInt();
		num=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(type);
		kByte.WriteInt(num);
	}
}
