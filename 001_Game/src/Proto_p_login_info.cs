/*
 * Serializes a login role entry: roleId, roleProto, roleName, lv, then an embedded avatar block
 * whose own read and write run last.
 */
using Engine;

public class Proto_p_login_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int roleId;
	public int roleProto;
	public string roleName;
	public sbyte lv;
	/// <summary>
	/// Pre-built so read fills it in place; its four shorts close out the message.
	/// </summary>
	public Proto_p_human_avatar_info p_human_avatar_info = new Proto_p_human_avatar_info();
	public Proto_p_login_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		roleId=kByte.ReadInt();
		roleProto=kByte.ReadInt();
		roleName=kByte.ReadString();
		lv=kByte.ReadByte();
		p_human_avatar_info.read(kByte);
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(roleId);
		kByte.WriteInt(roleProto);
		kByte.WriteString(roleName);
		kByte.WriteByte(lv);
		p_human_avatar_info.write(kByte);
	}
}
