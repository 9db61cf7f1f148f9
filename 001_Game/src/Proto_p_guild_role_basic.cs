/*
 * Serializes a guild member: role_id, lv, vip_lv, role_name, then power, guild_exp and
 * last_login_time as 32-bit integers, and post and proto_id as signed bytes. read and write walk
 * the fields in the same order.
 */
using Engine;

public class Proto_p_guild_role_basic : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int role_id;
	public sbyte lv;
	public sbyte vip_lv;
	public string role_name;
	public int power;
	public int guild_exp;
	public int last_login_time;
	/// <summary>
	/// post and proto_id each fit in a signed byte, -128 to 127.
	/// </summary>
	public sbyte post;
	public sbyte proto_id;
	public Proto_p_guild_role_basic()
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
		guild_exp=kByte.ReadInt();
		last_login_time=kByte.ReadInt();
		post=kByte.ReadByte();
		proto_id=kByte.ReadByte();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(role_id);
		kByte.WriteByte(lv);
		kByte.WriteByte(vip_lv);
		kByte.WriteString(role_name);
		kByte.WriteInt(power);
		kByte.WriteInt(guild_exp);
		kByte.WriteInt(last_login_time);
		kByte.WriteByte(post);
		kByte.WriteByte(proto_id);
	}
}
