/*
 * Decodes base info as a short count followed by that many nested records, each decoded by its own
 * read into a fresh object before it is appended.
 */
using System.Reflection;
using System.Collections.Generic;
using Engine;
public class Proto_S2C_Robbase_Base_info : ProtoBase
{
	public List<Proto_p_5v5_info> bases = new List<Proto_p_5v5_info> ();

	public Proto_S2C_Robbase_Base_info ()
	{
		m_ModId = (byte)18;
		m_MsgId = 9;
		m_ProtoId = 4617;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			// A new object is created on each pass, so list entries never share state.
			Proto_p_5v5_info infos = new Proto_p_5v5_info ();

			infos.read (kByte);

			bases.Add (infos);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
