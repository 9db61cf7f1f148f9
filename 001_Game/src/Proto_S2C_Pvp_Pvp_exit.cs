/*
 * Decodes a PVP exit reply: the header, then an int type and a one-byte success flag, read in that
 * order.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Pvp_Pvp_exit : ProtoBase
{
	public int pvpType;
	public sbyte isSucc;

	public Proto_S2C_Pvp_Pvp_exit ()
	{
		m_ModId = (byte)10;
		m_MsgId = 6;
		m_ProtoId = 2566;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		pvpType = kByte.ReadInt ();
		isSucc = kByte.ReadByte ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
