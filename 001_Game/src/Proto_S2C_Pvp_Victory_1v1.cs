/*
 * Decodes a 1v1 result: a one-byte win flag followed by a short-prefixed list of award records.
 */
using System.Reflection;
using System.Collections.Generic;
using Engine;
public class Proto_S2C_Pvp_Victory_1v1 : ProtoBase
{
	public sbyte isWin;
	public List<Proto_p_award_info> awards = new List<Proto_p_award_info> ();

	public Proto_S2C_Pvp_Victory_1v1 ()
	{
		m_ModId = (byte)10;
		m_MsgId = 3;
		m_ProtoId = 2563;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		isWin = kByte.ReadByte ();
		// A count of zero or less skips the loop and leaves awards empty, and a second read on the
		// same instance appends to the earlier awards.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_p_award_info award = new Proto_p_award_info ();

			award.read (kByte);

			awards.Add (award);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
