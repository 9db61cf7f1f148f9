/*
 * Decodes a PVP role message: a robot flag, a nested brief record, two short gun values, a nested
 * avatar record and an int max HP, read strictly in this order.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Pvp_RetRoleInfo : ProtoBase
{
	public sbyte isRobot;
	public Proto_p_role_brief_info roleBriefInfo = new Proto_p_role_brief_info ();
	public short gun1;
	public short gun2;
	public Proto_p_human_avatar_info avatar = new Proto_p_human_avatar_info ();
	public int maxhp;

	public Proto_S2C_Pvp_RetRoleInfo ()
	{
		m_ModId = (byte)10;
		m_MsgId = 7;
		m_ProtoId = 2567;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		isRobot = kByte.ReadByte ();
		// Nested records consume however many bytes their own read takes, so every later field
		// depends on them being read first.
		roleBriefInfo.read (kByte);
		gun1 = kByte.ReadShort ();
		gun2 = kByte.ReadShort ();
		avatar.read (kByte);
		maxhp = kByte.ReadInt ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
