/*
 * Decodes the server's skill-cast message. Unlike the shoot message, it carries no group id or
 * position, and tick is read before targetId.
 */
using System.Reflection;


//技能施放2
 public class Proto_S2C_Scene_Player_skill_use : ProtoBase 
{

	public int roleId;           //技能使用者
	public short skillId;        //技能Id
	public sbyte skillLv;        //技能等级
	public float dircX;          //方向
	public float dircZ;          //方向
	public int tick;              //发生时间
	public int targetId;          //目标 O是无

	public Proto_S2C_Scene_Player_skill_use() 
	{
		m_ModId = 2;
		m_MsgId = 41;
		// 2 << 8 | 41 gives 553.
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void read( Engine.ByteArray kByte ) 
	{
		base.read( kByte );
		roleId = kByte.ReadInt();
		skillId = kByte.ReadShort();
		skillLv = kByte.ReadByte();
		dircX = kByte.ReadFloat();
		dircZ = kByte.ReadFloat();
		tick = kByte.ReadInt();
		targetId = kByte.ReadInt();
	}
	/// <summary>
	/// Resolves to this class's full name, because the static constructor that runs the initialiser
	/// is declared here.
	/// </summary>
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

}
