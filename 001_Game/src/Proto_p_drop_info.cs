/*
 * Describes a drop as a 16-bit objTag followed by three 32-bit integers.
 */
using Engine;

public class Proto_p_drop_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public short objTag;
	public int itemProto;
	public int itemCnt;
	public int roleId;
	public Proto_p_drop_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		// objTag comes first as a short; reordering it in only one of read or write misaligns
		// every later field.
		objTag=kByte.ReadShort();
		itemProto=kByte.ReadInt();
		itemCnt=kByte.ReadInt();
		roleId=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteShort(objTag);
		kByte.WriteInt(itemProto);
		kByte.WriteInt(itemCnt);
		kByte.WriteInt(roleId);
	}
}
