/*
 * Decodes the module-2 scene messages: object movement with start and end positions, a stop with
 * only a start position, an auto-shoot state and a card-turn broadcast. Each one reads the header
 * and then only fixed-type fields, with no lists. m_ProtoId packs module and message as 2*256+50 =
 * 562.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Scene_Ai_move : ProtoBase
{
	public int objId;
	public float fromposX;
	public float fromposY;
	public float fromposZ;
	public float toposX;
	public float toposY;
	public float toposZ;
	public int tick;

	public Proto_S2C_Scene_Ai_move ()
	{
		m_ModId = (byte)2;
		m_MsgId = 50;
		m_ProtoId = 562;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		objId = kByte.ReadInt ();
		// The start point is read as three floats X, Y, Z, then the end point in the same order,
		// and finally the int tick.
		fromposX = kByte.ReadFloat ();
		fromposY = kByte.ReadFloat ();
		fromposZ = kByte.ReadFloat ();
		toposX = kByte.ReadFloat ();
		toposY = kByte.ReadFloat ();
		toposZ = kByte.ReadFloat ();
		tick = kByte.ReadInt ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Scene_Ai_move_stop : ProtoBase
{
	public int objId;
	public float fromposX;
	public float fromposY;
	public float fromposZ;
	public int tick;

	public Proto_S2C_Scene_Ai_move_stop ()
	{
		m_ModId = (byte)2;
		m_MsgId = 52;
		m_ProtoId = 564;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		objId = kByte.ReadInt ();
		// The stop message carries only the start position fields and the tick, with no target
		// point.
		fromposX = kByte.ReadFloat ();
		fromposY = kByte.ReadFloat ();
		fromposZ = kByte.ReadFloat ();
		tick = kByte.ReadInt ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Scene_Auto_shoot : ProtoBase
{
	public int roleId;
	public sbyte isAuto;
	public int autoID;
	public int autoLv;

	public Proto_S2C_Scene_Auto_shoot ()
	{
		m_ModId = (byte)2;
		m_MsgId = 82;
		m_ProtoId = 594;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		roleId = kByte.ReadInt ();
		// isAuto is one byte read between two ints, with autoID and autoLv following it.
		isAuto = kByte.ReadByte ();
		autoID = kByte.ReadInt ();
		autoLv = kByte.ReadInt ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Scene_Broadcast_turn_card : ProtoBase
{
	public int roleId;
	public sbyte type;
	public sbyte index;

	public Proto_S2C_Scene_Broadcast_turn_card ()
	{
		m_ModId = (byte)2;
		m_MsgId = 33;
		m_ProtoId = 545;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		roleId = kByte.ReadInt ();
		// type and index are single bytes that follow the int role id.
		type = kByte.ReadByte ();
		index = kByte.ReadByte ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
