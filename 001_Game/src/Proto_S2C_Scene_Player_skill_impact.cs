/*
 * Decodes a skill-effect message from the server, reading roleId, gid, diffHP and itype in that
 * order after the base header.
 */
using System.Reflection;


//技能效果
 public class Proto_S2C_Scene_Player_skill_impact : ProtoBase 
{

	public int roleId;           //编号
	public int gid;              //物件id
	public int diffHP;            //血量
	public short itype;           //效果类型

	public Proto_S2C_Scene_Player_skill_impact() 
	{
		m_ModId = 2;
		m_MsgId = 44;
		// Packed id is 2 << 8 | 44 = 556.
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void read( Engine.ByteArray kByte ) 
	{
		base.read( kByte );
		roleId = kByte.ReadInt();
		gid = kByte.ReadInt();
		diffHP = kByte.ReadInt();
		itype = kByte.ReadShort();
	}
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

}
