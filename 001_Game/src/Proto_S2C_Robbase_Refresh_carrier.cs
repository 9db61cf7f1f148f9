/*
 * Decodes a carrier refresh as a short count followed by that many nested records, each one built,
 * read and appended in turn.
 */
using System.Reflection;
using System.Collections.Generic;
using Engine;
public class Proto_S2C_Robbase_Refresh_carrier : ProtoBase
{
	public List<Proto_p_carrier_info> carrierInfo = new List<Proto_p_carrier_info> ();

	public Proto_S2C_Robbase_Refresh_carrier ()
	{
		m_ModId = (byte)18;
		m_MsgId = 11;
		m_ProtoId = 4619;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			// A fresh object is created on each pass so that entries stay separate; a count of
			// zero leaves carrierInfo empty.
			Proto_p_carrier_info info = new Proto_p_carrier_info ();

			info.read (kByte);

			carrierInfo.Add (info);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
