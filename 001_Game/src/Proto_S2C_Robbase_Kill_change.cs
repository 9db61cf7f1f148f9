/*
 * Decodes a kill update as two int/short pairs, read in the order roleId, kill, deadId, dead after
 * the header.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Robbase_Kill_change : ProtoBase
{
	public int roleId;
	public short kill;
	public int deadId;
	public short dead;

	public Proto_S2C_Robbase_Kill_change ()
	{
		m_ModId = (byte)18;
		m_MsgId = 4;
		// 18*256+4 = 4612.
		m_ProtoId = 4612;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		roleId = kByte.ReadInt ();
		kill = kByte.ReadShort ();
		deadId = kByte.ReadInt ();
		dead = kByte.ReadShort ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
