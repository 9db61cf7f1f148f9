/*
 * Decodes the module-5 role messages, each class reading the header via base.read and then its own
 * fields in a fixed order. Lists use a short count followed by records decoded into new objects,
 * so a count of zero or less gives an empty list. m_ProtoId is 5*256 plus the message id, for
 * example 1280+19 = 1299 and 1280+101 = 1381. Fixed fields and nested records share one cursor in
 * kByte, so a skipped or reordered read shifts every later value.
 */
using System.Reflection;
using System.Collections.Generic;
using Engine;
public class Proto_S2C_Role_AttrNotice : ProtoBase
{
	public int btscore;
	public List<Proto_attr> attrChange = new List<Proto_attr> ();

	public Proto_S2C_Role_AttrNotice ()
	{
		m_ModId = (byte)5;
		m_MsgId = 19;
		m_ProtoId = 1299;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// btscore is an int read before the attribute count, so it comes ahead of the list in the
		// stream.
		btscore = kByte.ReadInt ();
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_attr attr = new Proto_attr ();

			attr.read (kByte);

			attrChange.Add (attr);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_ExprChange : ProtoBase
{
	public int roleId;
	public sbyte lv;
	public int expr;

	public Proto_S2C_Role_ExprChange ()
	{
		m_ModId = (byte)5;
		m_MsgId = 10;
		m_ProtoId = 1290;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		roleId = kByte.ReadInt ();
		// The level is a single byte that sits between an int id and an int experience value.
		lv = kByte.ReadByte ();
		expr = kByte.ReadInt ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_MoneyUpdate : ProtoBase
{
	public sbyte id;
	public int value;
	public short op;

	public Proto_S2C_Role_MoneyUpdate ()
	{
		m_ModId = (byte)5;
		m_MsgId = 5;
		m_ProtoId = 1285;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		// id takes one byte, value four and op two, so their order here must match the stream.
		id = kByte.ReadByte ();
		value = kByte.ReadInt ();
		op = kByte.ReadShort ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_RetAcceptVigour : ProtoBase
{
	public short vigour;

	public Proto_S2C_Role_RetAcceptVigour ()
	{
		m_ModId = (byte)5;
		m_MsgId = 21;
		m_ProtoId = 1301;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		// Only one short follows the header.
		vigour = kByte.ReadShort ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_RetBuyVigour : ProtoBase
{
	public short vigour;
	public short vigourBuyNum;

	public Proto_S2C_Role_RetBuyVigour ()
	{
		m_ModId = (byte)5;
		m_MsgId = 18;
		m_ProtoId = 1298;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		// vigour comes before vigourBuyNum, and both are shorts.
		vigour = kByte.ReadShort ();
		vigourBuyNum = kByte.ReadShort ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_RetNoticeRedInfo : ProtoBase
{
	public List<Proto_p_kvi> infos = new List<Proto_p_kvi> ();

	public Proto_S2C_Role_RetNoticeRedInfo ()
	{
		m_ModId = (byte)5;
		m_MsgId = 101;
		m_ProtoId = 1381;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// Entries are kept in stream order; duplicates are not filtered out.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_p_kvi info = new Proto_p_kvi ();

			info.read (kByte);

			infos.Add (info);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_RetRoleInfo : ProtoBase
{
	public int roleId;
	public sbyte roleProto;
	public sbyte lv;
	public Proto_p_human_avatar_info avatar = new Proto_p_human_avatar_info ();
	public List<Proto_detailItemInfo> itemList = new List<Proto_detailItemInfo> ();
	public List<Proto_attr> attrList = new List<Proto_attr> ();
	public int btscore;
	public sbyte vipLv;
	public string roleName;

	public Proto_S2C_Role_RetRoleInfo ()
	{
		m_ModId = (byte)5;
		m_MsgId = 4;
		m_ProtoId = 1284;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// Fixed fields and the avatar come first, then the item and attribute lists, then btscore,
		// vipLv and the name string, which comes last.
		roleId = kByte.ReadInt ();
		roleProto = kByte.ReadByte ();
		lv = kByte.ReadByte ();
		avatar.read (kByte);
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_detailItemInfo item = new Proto_detailItemInfo ();

			item.read (kByte);

			itemList.Add (item);

			i += 1;
		}

		// count and i are reused for the attribute list after the item list, so both are reset
		// here.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_attr attr = new Proto_attr ();

			attr.read (kByte);

			attrList.Add (attr);

			i += 1;
		}

		btscore = kByte.ReadInt ();
		vipLv = kByte.ReadByte ();
		roleName = kByte.ReadString ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_RetRoleInfoList : ProtoBase
{
	public List<Proto_p_role_brief_info> roleBriefInfo = new List<Proto_p_role_brief_info> ();

	public Proto_S2C_Role_RetRoleInfoList ()
	{
		m_ModId = (byte)5;
		m_MsgId = 16;
		m_ProtoId = 1296;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// Each brief record is read into a new object and appended in order.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_p_role_brief_info info = new Proto_p_role_brief_info ();

			info.read (kByte);

			roleBriefInfo.Add (info);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_RetRolePanel : ProtoBase
{
	public int roleId;
	public sbyte roleProto;
	public sbyte lv;
	public Proto_p_human_avatar_info avatar = new Proto_p_human_avatar_info ();
	public List<Proto_detailItemInfo> itemList = new List<Proto_detailItemInfo> ();

	public Proto_S2C_Role_RetRolePanel ()
	{
		m_ModId = (byte)5;
		m_MsgId = 2;
		m_ProtoId = 1282;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// The leading layout matches RetRoleInfo up to and including its item list, where this
		// message ends.
		roleId = kByte.ReadInt ();
		roleProto = kByte.ReadByte ();
		lv = kByte.ReadByte ();
		avatar.read (kByte);
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_detailItemInfo item = new Proto_detailItemInfo ();

			item.read (kByte);

			itemList.Add (item);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_RetRoleSkill : ProtoBase
{
	public List<Proto_skillInfo> skillList = new List<Proto_skillInfo> ();

	public Proto_S2C_Role_RetRoleSkill ()
	{
		m_ModId = (byte)5;
		m_MsgId = 12;
		m_ProtoId = 1292;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// The skill list is the whole body; a count of zero or less leaves skillList empty.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_skillInfo skill = new Proto_skillInfo ();

			skill.read (kByte);

			skillList.Add (skill);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_RetRoleSkillUp : ProtoBase
{
	public int skillId;
	public short lv;

	public Proto_S2C_Role_RetRoleSkillUp ()
	{
		m_ModId = (byte)5;
		m_MsgId = 14;
		m_ProtoId = 1294;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		// An int skill id is followed by a short level.
		skillId = kByte.ReadInt ();
		lv = kByte.ReadShort ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Role_VigourInfo : ProtoBase
{
	public short vigourCountDown;
	public short vigourBuyNum;

	public Proto_S2C_Role_VigourInfo ()
	{
		m_ModId = (byte)5;
		m_MsgId = 22;
		m_ProtoId = 1302;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		// Two shorts make up the body, the countdown first and then the buy count.
		vigourCountDown = kByte.ReadShort ();
		vigourBuyNum = kByte.ReadShort ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
