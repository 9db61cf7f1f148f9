/*
 * Server-to-client twin of the client status-change message. read fills the same six fields, after
 * the base header, in the order the sending side writes them.
 */
using System.Reflection;


//物件状态改变
 public class Proto_S2C_Scene_Obj_status_change : ProtoBase 
{

	public sbyte objtype;          //物体类型
	public int objId;             //物件Id
	public sbyte status;         //物体状态
	public float posX;            //位置 x
	public float posY;            //位置 y
	public float posZ;            //位置 z

	public Proto_S2C_Scene_Obj_status_change() 
	{
		m_ModId = 2;
		m_MsgId = 20;
		// Message 20 under module 2 packs to 532, one above the client message's 531.
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void read( Engine.ByteArray kByte ) 
	{
		base.read( kByte );
		objtype = kByte.ReadByte();
		objId = kByte.ReadInt();
		status = kByte.ReadByte();
		posX = kByte.ReadFloat();
		posY = kByte.ReadFloat();
		posZ = kByte.ReadFloat();
	}
	/// <summary>
	/// The initialiser runs in the static constructor, whose declaring type is this class, so the
	/// value is this class's full type name.
	/// </summary>
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

}
