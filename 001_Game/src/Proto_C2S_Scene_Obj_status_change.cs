//物件状态改变
 public class Proto_C2S_Scene_Obj_status_change : ProtoBase 
{

	public sbyte objtype;          //物体类型 1自己2其他玩家3物件
	public int objId;             //物件Id
	public sbyte status;         //物体状态 1空闲2走动3跳进4跳出5转向6阻挡7被发现8被隐藏
	public float posX;            //位置 x
	public float posY;            //位置 y
	public float posZ;            //位置 z

	public Proto_C2S_Scene_Obj_status_change() 
	{
		// The protocol id packs the module into the high byte and the message into the low byte: 2
		// << 8 is 512, and 512 | 19 gives 531.
		m_ModId = 2;
		m_MsgId = 19;
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void write( Engine.ByteArray kByte ) 
	{
		// The base header goes first, then the fields in this fixed order, which the receiver must
		// read in the same order.
		base.write( kByte );
		kByte.WriteByte( objtype );
		kByte.WriteInt( objId );
		kByte.WriteByte( status );
		kByte.WriteFloat( posX );
		kByte.WriteFloat( posY );
		kByte.WriteFloat( posZ );
	}
}
