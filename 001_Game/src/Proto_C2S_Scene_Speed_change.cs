//速度变化
 public class Proto_C2S_Scene_Speed_change : ProtoBase 
{

	public sbyte stype;          //类型 1跑动 2转动 3跳进 4跳出
	public float speed;          //速度
	public int tick;              //时间点

	public Proto_C2S_Scene_Speed_change() 
	{
		m_ModId = 2;
		m_MsgId = 28;
		// 2 << 8 | 28 yields 540; << binds tighter than |, so no parentheses are needed.
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void write( Engine.ByteArray kByte ) 
	{
		// stype goes out through WriteByte as a single signed byte, ahead of speed and tick.
		base.write( kByte );
		kByte.WriteByte( stype );
		kByte.WriteFloat( speed );
		kByte.WriteInt( tick );
	}
}
