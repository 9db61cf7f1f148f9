/*
 * Server form of the speed-change message, with the same stype, speed and tick as the client
 * message, preceded by roleId.
 */
using System.Reflection;


//速度变化
 public class Proto_S2C_Scene_Speed_change : ProtoBase 
{

	 public int roleId;            //编号
 	public sbyte stype;          //类型 1跑动 2转动 3跳进 4跳出
	public float speed;          //速度
	public int tick;              //时间点

	public Proto_S2C_Scene_Speed_change() 
	{
		m_ModId = 2;
		m_MsgId = 29;
		// Message 29 under module 2 packs to 541, one above the client message's 540.
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void read( Engine.ByteArray kByte ) 
	{
		base.read( kByte );
		roleId = kByte.ReadInt();
		stype = kByte.ReadByte();
		speed = kByte.ReadFloat();
		tick = kByte.ReadInt();
	}
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

}
