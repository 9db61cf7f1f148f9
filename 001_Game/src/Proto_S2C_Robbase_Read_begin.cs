/*
 * Decodes a read-begin reply: a one-byte success flag, two ints, a short and a final int tick,
 * read in that order after the header.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Robbase_Read_begin : ProtoBase
{
	public sbyte if_succ;
	public int base_gid;
	public int role_id;
	public short force_id;
	public int begin_servertick;

	public Proto_S2C_Robbase_Read_begin ()
	{
		m_ModId = (byte)18;
		m_MsgId = 22;
		m_ProtoId = 4630;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		if_succ = kByte.ReadByte ();
		base_gid = kByte.ReadInt ();
		role_id = kByte.ReadInt ();
		force_id = kByte.ReadShort ();
		begin_servertick = kByte.ReadInt ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
