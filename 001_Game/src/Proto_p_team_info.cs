/*
 * Serializes a team: team_id, sceneProto_id and captain as 32-bit integers, then a 16-bit count
 * and each member's role entry. read appends entries to role_list; write derives the count from
 * its size.
 */
using Engine;
using System.Collections.Generic;

public class Proto_p_team_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int team_id;
	public int sceneProto_id;
	public int captain;
	public List<Proto_p_team_role_info> role_list = new List<Proto_p_team_role_info> ();
	public Proto_p_team_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short _tmp_size=0;
		int _tmp_i=0;
		team_id=kByte.ReadInt();
		sceneProto_id=kByte.ReadInt();
		captain=kByte.ReadInt();
		_tmp_size=kByte.ReadShort();
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			Proto_p_team_role_info _tmp_v0 = new Proto_p_team_role_info();
			_tmp_v0.read(kByte);
			role_list.Add(_tmp_v0);
		}
	}
	public override void write(ByteArray kByte)
	{
		short _tmp_size=0;
		int _tmp_i=0;
		kByte.WriteInt(team_id);
		kByte.WriteInt(sceneProto_id);
		kByte.WriteInt(captain);
		// The count goes out as a short, so role_list must stay at or below 32767 entries.
		_tmp_size=(short)role_list.Count;
		kByte.WriteShort(_tmp_size);
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			role_list[_tmp_i].write(kByte);
		}
	}
}
