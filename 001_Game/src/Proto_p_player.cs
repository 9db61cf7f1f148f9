/*
 * Serializes a player state: roleID, an embedded move block, then buffs, attrFixed and attrPercent
 * lists, each a 16-bit count followed by its entries. The three lists appear in that order, and
 * read appends to the lists already present rather than replacing them.
 */
using Engine;
using System.Collections.Generic;

public class Proto_p_player : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int roleID;
	/// <summary>
	/// Constructed up front so read fills its five floats in place.
	/// </summary>
	public Proto_p_move_info move = new Proto_p_move_info();
	public List<Proto_p_param> buffs = new List<Proto_p_param> ();
	public List<Proto_attr> attrFixed = new List<Proto_attr> ();
	public List<Proto_attr> attrPercent = new List<Proto_attr> ();
	public Proto_p_player()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short _tmp_size=0;
		int _tmp_i=0;
		roleID=kByte.ReadInt();
		move.read(kByte);
		// Each buff is a Proto_p_param, so its key, value and string are read in full before the
		// next buff starts.
		_tmp_size=kByte.ReadShort();
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			Proto_p_param _tmp_v0 = new Proto_p_param();
			_tmp_v0.read(kByte);
			buffs.Add(_tmp_v0);
		}
		_tmp_size=kByte.ReadShort();
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			Proto_attr _tmp_v0 = new Proto_attr();
			_tmp_v0.read(kByte);
			attrFixed.Add(_tmp_v0);
		}
		_tmp_size=kByte.ReadShort();
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			Proto_attr _tmp_v0 = new Proto_attr();
			_tmp_v0.read(kByte);
			attrPercent.Add(_tmp_v0);
		}
	}
	public override void write(ByteArray kByte)
	{
		short _tmp_size=0;
		int _tmp_i=0;
		kByte.WriteInt(roleID);
		move.write(kByte);
		_tmp_size=(short)buffs.Count;
		kByte.WriteShort(_tmp_size);
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			buffs[_tmp_i].write(kByte);
		}
		_tmp_size=(short)attrFixed.Count;
		kByte.WriteShort(_tmp_size);
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			attrFixed[_tmp_i].write(kByte);
		}
		_tmp_size=(short)attrPercent.Count;
		kByte.WriteShort(_tmp_size);
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			attrPercent[_tmp_i].write(kByte);
		}
	}
}
