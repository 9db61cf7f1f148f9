/*
 * Serializes one team member: role_id, role_name, role_lv, vip_lv, role_proto and role_status as
 * signed bytes, and power as a 32-bit integer.
 */
using Engine;

public class Proto_p_team_role_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int role_id;
	public string role_name;
	public sbyte role_lv;
	public sbyte vip_lv;
	public sbyte role_proto;
	public sbyte role_status;
	public int power;
	public Proto_p_team_role_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		role_id=kByte.ReadInt();
		// The name string comes right after role_id, so the four byte fields start wherever the
		// string's encoding ends.
		role_name=kByte.ReadString();
		role_lv=kByte.ReadByte();
		vip_lv=kByte.ReadByte();
		role_proto=kByte.ReadByte();
		role_status=kByte.ReadByte();
		power=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(role_id);
		kByte.WriteString(role_name);
		kByte.WriteByte(role_lv);
		kByte.WriteByte(vip_lv);
		kByte.WriteByte(role_proto);
		kByte.WriteByte(role_status);
		kByte.WriteInt(power);
	}
}
