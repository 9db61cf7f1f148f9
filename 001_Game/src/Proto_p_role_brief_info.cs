/*
 * Serializes a short role summary: roleId, roleProto and lv as signed bytes, btscore, vipLv, then
 * roleName last; read mirrors write's order.
 */
using Engine;

public class Proto_p_role_brief_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int roleId;
	/// <summary>
	/// roleProto is a signed byte here, while the friend and login messages carry it as a 32-bit
	/// int.
	/// </summary>
	public sbyte roleProto;
	public sbyte lv;
	public int btscore;
	public sbyte vipLv;
	public string roleName;
	public Proto_p_role_brief_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		roleId=kByte.ReadInt();
		roleProto=kByte.ReadByte();
		lv=kByte.ReadByte();
		btscore=kByte.ReadInt();
		vipLv=kByte.ReadByte();
		roleName=kByte.ReadString();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(roleId);
		kByte.WriteByte(roleProto);
		kByte.WriteByte(lv);
		kByte.WriteInt(btscore);
		kByte.WriteByte(vipLv);
		kByte.WriteString(roleName);
	}
}
