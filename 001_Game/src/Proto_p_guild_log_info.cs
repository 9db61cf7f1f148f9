/*
 * Holds one guild log line: a role id, two strings for the role name and content, and a 32-bit
 * update_time, read and written in that order.
 */
using Engine;

public class Proto_p_guild_log_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int role_id;
	public string role_name;
	public string content;
	public int update_time;
	public Proto_p_guild_log_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		role_id=kByte.ReadInt();
		role_name=kByte.ReadString();
		content=kByte.ReadString();
		update_time=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(role_id);
		kByte.WriteString(role_name);
		kByte.WriteString(content);
		kByte.WriteInt(update_time);
	}
}
