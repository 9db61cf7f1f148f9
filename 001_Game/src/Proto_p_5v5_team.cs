/*
 * Reads and writes a team as a signed-byte force, then a 16-bit member count and each member in
 * turn; read appends parsed members to the existing members list.
 */
using Engine;
using System.Collections.Generic;

public class Proto_p_5v5_team : ProtoBase
{
	/// <summary>
	/// Runs in the type initializer, so the declaring type is this class and the value is
	/// "Proto_p_5v5_team".
	/// </summary>
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public sbyte force;
	public List<Proto_p_5v5_member> members = new List<Proto_p_5v5_member> ();
	public Proto_p_5v5_team()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short _tmp_size=0;
		int _tmp_i=0;
		force=kByte.ReadByte();
		_tmp_size=kByte.ReadShort();
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			Proto_p_5v5_member _tmp_v0 = new Proto_p_5v5_member();
			_tmp_v0.read(kByte);
			members.Add(_tmp_v0);
		}
	}
	public override void write(ByteArray kByte)
	{
		short _tmp_size=0;
		int _tmp_i=0;
		kByte.WriteByte(force);
		_tmp_size=(short)members.Count;
		kByte.WriteShort(_tmp_size);
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			members[_tmp_i].write(kByte);
		}
	}
}
