/*
 * Decodes a score change: an int baseId followed by two shorts, forceId and then score.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Robbase_Score_change : ProtoBase
{
	public int baseId;
	public short forceId;
	public short score;

	public Proto_S2C_Robbase_Score_change ()
	{
		m_ModId = (byte)18;
		m_MsgId = 3;
		// 18*256+3 = 4611, which follows the same module and message packing as the other
		// messages.
		m_ProtoId = 4611;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		baseId = kByte.ReadInt ();
		forceId = kByte.ReadShort ();
		score = kByte.ReadShort ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
