/*
 * Decodes a PVP sign-up reply: the header, then an int type followed by two one-byte flags, read
 * in that fixed order.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Pvp_Pvp_sign : ProtoBase
{
	public int pvpType;
	public sbyte isSucc;
	public sbyte isCaptain;

	public Proto_S2C_Pvp_Pvp_sign ()
	{
		m_ModId = (byte)10;
		m_MsgId = 2;
		m_ProtoId = 2562;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		pvpType = kByte.ReadInt ();
		isSucc = kByte.ReadByte ();
		isCaptain = kByte.ReadByte ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
