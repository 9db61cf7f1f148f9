/*
 * Reads and writes a guild applicant: role_id, lv, vip_lv, role_name, power, proto_id and
 * update_time, in one fixed order shared by both methods.
 */
using Engine;

public class Proto_p_guild_applicant_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int role_id;
	public sbyte lv;
	public sbyte vip_lv;
	public string role_name;
	public int power;
	/// <summary>
	/// proto_id is a signed byte here, so it only carries values from -128 to 127.
	/// </summary>
	public sbyte proto_id;
	public int update_time;
	public Proto_p_guild_applicant_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		role_id=kByte.ReadInt();
		lv=kByte.ReadByte();
		vip_lv=kByte.ReadByte();
		role_name=kByte.ReadString();
		power=kByte.ReadInt();
		proto_id=kByte.ReadByte();
		update_time=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(role_id);
		kByte.WriteByte(lv);
		kByte.WriteByte(vip_lv);
		kByte.WriteString(role_name);
		kByte.WriteInt(power);
		kByte.WriteByte(proto_id);
		kByte.WriteInt(update_time);
	}
}
