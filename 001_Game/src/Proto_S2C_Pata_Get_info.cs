/*
 * Decodes the Pata info message: after the header come two single-byte counters, an int, a byte,
 * another int and then a short-prefixed list of ints, all read in this fixed order.
 */
using System.Reflection;
using System.Collections.Generic;
using Engine;
public class Proto_S2C_Pata_Get_info : ProtoBase
{
	public sbyte reset_count;
	public sbyte enter_count;
	public int role_hp_per;
	public sbyte cur_level;
	public int boss_hp_per;
	public List<int> scene_list = new List<int>();

	public Proto_S2C_Pata_Get_info ()
	{
		m_ModId = (byte)20;
		m_MsgId = 101;
		m_ProtoId = 5221;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		reset_count = kByte.ReadByte ();
		enter_count = kByte.ReadByte ();
		role_hp_per = kByte.ReadInt ();
		cur_level = kByte.ReadByte ();
		boss_hp_per = kByte.ReadInt ();
		// A count of zero or less leaves scene_list empty, and entries are added without clearing
		// the list first.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			scene_list.Add (kByte.ReadInt ());

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
