/*
 * Decodes robot data for PVP: a nested view record comes first, then three lists. Each list is
 * preceded by a short count and filled by reading one new element per iteration.
 */
using System.Reflection;
using System.Collections.Generic;
using Engine;
public class Proto_S2C_Pvp_RetRobotInfo : ProtoBase
{
	public Proto_p_human_obj_view_info human_obj = new Proto_p_human_obj_view_info ();
	public List<Proto_skillInfo> skill_info = new List<Proto_skillInfo> ();
	public List<Proto_attr> attrFixed = new List<Proto_attr> ();
	public List<Proto_attr> attrPercent = new List<Proto_attr> ();

	public Proto_S2C_Pvp_RetRobotInfo ()
	{
		m_ModId = (byte)10;
		m_MsgId = 9;
		// m_ProtoId packs module and message as module*256+message, here 10*256+9 = 2569, matching
		// every other message shown.
		m_ProtoId = 2569;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		human_obj.read (kByte);

		// count and i are shared by all three loops, so both are reset before each list is read.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_skillInfo skill = new Proto_skillInfo ();

			skill.read (kByte);

			skill_info.Add (skill);

			i += 1;
		}

		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_attr attr = new Proto_attr ();

			attr.read (kByte);

			attrFixed.Add (attr);

			i += 1;
		}

		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_attr attr = new Proto_attr ();

			attr.read (kByte);

			attrPercent.Add (attr);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
