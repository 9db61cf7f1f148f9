/*
 * Decodes the server's skill-attack start message into eleven public fields, which callers read
 * once read returns.
 */
using System.Reflection;


//开始技能攻击
 public class Proto_S2C_Scene_Player_skill_shoot : ProtoBase 
{

	public int roleId;           //编号
	public short skillId;        //技能Id
	public sbyte skillLv;        //技能等级
	public sbyte groupId;        //技能组id
	public float dircX;          //方向x
	public float dircZ;          //方向z
	public float posX;           //实时坐标X
	public float posY;           //实时坐标Y
	public float posZ;           //实时坐标Z
	public int targetId;          //目标 O是无
	public int tick;              //发生时间

	public Proto_S2C_Scene_Player_skill_shoot() 
	{
		m_ModId = 2;
		m_MsgId = 39;
		// 2 << 8 | 39 = 551.
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void read( Engine.ByteArray kByte ) 
	{
		base.read( kByte );
		// The read order must mirror the server's write order exactly; a shift of one field
		// misaligns every later value, so reading groupId before skillLv would swap the two.
		roleId = kByte.ReadInt();
		skillId = kByte.ReadShort();
		skillLv = kByte.ReadByte();
		groupId = kByte.ReadByte();
		dircX = kByte.ReadFloat();
		dircZ = kByte.ReadFloat();
		posX = kByte.ReadFloat();
		posY = kByte.ReadFloat();
		posZ = kByte.ReadFloat();
		targetId = kByte.ReadInt();
		tick = kByte.ReadInt();
	}
	/// <summary>
	/// Set in the static constructor, whose declaring type is this class, so it holds the class's
	/// full name.
	/// </summary>
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

}
