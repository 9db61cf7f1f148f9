/*
 * Decodes a read-break notice as two ints after the header, base_gid first and then role_id.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Robbase_Read_break : ProtoBase
{
	public int base_gid;
	public int role_id;

	public Proto_S2C_Robbase_Read_break ()
	{
		m_ModId = (byte)18;
		m_MsgId = 24;
		// 18*256+24 = 4632.
		m_ProtoId = 4632;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		base_gid = kByte.ReadInt ();
		role_id = kByte.ReadInt ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
