/*
 * Carries an item id and count as two 32-bit integers, read and written in that order, itemProto
 * first.
 */
using Engine;

public class Proto_p_award_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int itemProto;
	/// <summary>
	/// Nothing here rejects a zero or negative itemCnt.
	/// </summary>
	public int itemCnt;
	public Proto_p_award_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		itemProto=kByte.ReadInt();
		itemCnt=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(itemProto);
		kByte.WriteInt(itemCnt);
	}
}
