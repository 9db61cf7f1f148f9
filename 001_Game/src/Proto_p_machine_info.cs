/*
 * Packs a unit snapshot: an embedded view block, a 32-bit bt_score, then three lists, each sent as
 * a 16-bit count followed by its entries, built or written one by one.
 */
using Engine;
using System.Collections.Generic;

public class Proto_p_machine_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public Proto_p_human_obj_view_info human_obj = new Proto_p_human_obj_view_info();
	public int bt_score;
	public List<Proto_skillInfo> skill_info = new List<Proto_skillInfo> ();
	public List<Proto_attr> attrFixed = new List<Proto_attr> ();
	public List<Proto_attr> attrPercent = new List<Proto_attr> ();
	public Proto_p_machine_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		// One size and index pair serves all three lists in turn.
		short _tmp_size=0;
		int _tmp_i=0;
		human_obj.read(kByte);
		bt_score=kByte.ReadInt();
		// A zero or negative count runs no iterations and leaves the list as it was; entries are
		// appended, not replacing existing ones.
		_tmp_size=kByte.ReadShort();
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			Proto_skillInfo _tmp_v0 = new Proto_skillInfo();
			_tmp_v0.read(kByte);
			skill_info.Add(_tmp_v0);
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
		human_obj.write(kByte);
		kByte.WriteInt(bt_score);
		// The count travels as a short, so each list must hold at most 32767 entries to
		// round-trip.
		_tmp_size=(short)skill_info.Count;
		kByte.WriteShort(_tmp_size);
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			skill_info[_tmp_i].write(kByte);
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
