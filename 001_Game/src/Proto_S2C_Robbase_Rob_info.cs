/*
 * Decodes two team records back to back. sideA is read first, so swapping the two calls would swap
 * the sides' data.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Robbase_Rob_info : ProtoBase
{
	public Proto_p_5v5_team sideA = new Proto_p_5v5_team ();
	public Proto_p_5v5_team sideB = new Proto_p_5v5_team ();

	public Proto_S2C_Robbase_Rob_info ()
	{
		m_ModId = (byte)18;
		m_MsgId = 2;
		m_ProtoId = 4610;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		sideA.read (kByte);
		sideB.read (kByte);
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
