/*
 * Carries a guild's summary: id, 16-bit rank, name, level, member count, master name, experience,
 * an apply flag and a notice. Three strings are interleaved with fixed-size fields, and write
 * emits them in the order read consumes them.
 */
using Engine;

public class Proto_p_guild_basic : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int guild_id;
	public short rank_id;
	public string guild_name;
	public sbyte guild_lv;
	/// <summary>
	/// guild_role_num is a signed byte, so counts above 127 cannot be stored.
	/// </summary>
	public sbyte guild_role_num;
	public string guild_master;
	public int guild_exp;
	public sbyte had_apply;
	public string notice;
	public Proto_p_guild_basic()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		guild_id=kByte.ReadInt();
		rank_id=kByte.ReadShort();
		guild_name=kByte.ReadString();
		guild_lv=kByte.ReadByte();
		guild_role_num=kByte.ReadByte();
		guild_master=kByte.ReadString();
		guild_exp=kByte.ReadInt();
		had_apply=kByte.ReadByte();
		notice=kByte.ReadString();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(guild_id);
		kByte.WriteShort(rank_id);
		kByte.WriteString(guild_name);
		kByte.WriteByte(guild_lv);
		kByte.WriteByte(guild_role_num);
		kByte.WriteString(guild_master);
		kByte.WriteInt(guild_exp);
		kByte.WriteByte(had_apply);
		kByte.WriteString(notice);
	}
}
