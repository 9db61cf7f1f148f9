//阻挡暂停
 public class Proto_C2S_Scene_Player_bolck_stop : ProtoBase 
{


	public float posX;           //实时坐标X
	public float posY;           //实时坐标Y
	public float posZ;           //实时坐标Z
	public int tick;              //发生时间

	public Proto_C2S_Scene_Player_bolck_stop() 
	{
		// With module 2 and message 30, the packed id is 2 << 8 | 30 = 542.
		m_ModId = 2;
		m_MsgId = 30;
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void write( Engine.ByteArray kByte ) 
	{
		// Position precedes tick after the base header; reordering these lines changes the wire
		// layout.
		base.write( kByte );
		kByte.WriteFloat( posX );
		kByte.WriteFloat( posY );
		kByte.WriteFloat( posZ );
		kByte.WriteInt( tick );
	}
}
