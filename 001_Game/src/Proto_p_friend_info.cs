/*
 * Serializes a friend entry: roleId and roleProto, a string name, lv and vipLv as signed bytes,
 * and btScore, with write following read's order.
 */
using Engine;

public class Proto_p_friend_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int roleId;
	public int roleProto;
	public string roleName;
	public sbyte lv;
	public sbyte vipLv;
	public int btScore;
	public Proto_p_friend_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		roleId=kByte.ReadInt();
		roleProto=kByte.ReadInt();
		// The string sits between fixed-size fields, so ByteArray's string encoding decides where
		// lv starts.
		roleName=kByte.ReadString();
		lv=kByte.ReadByte();
		vipLv=kByte.ReadByte();
		btScore=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(roleId);
		kByte.WriteInt(roleProto);
		kByte.WriteString(roleName);
		kByte.WriteByte(lv);
		kByte.WriteByte(vipLv);
		kByte.WriteInt(btScore);
	}
}
