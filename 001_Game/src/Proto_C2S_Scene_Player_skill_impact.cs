//技能效果
 public class Proto_C2S_Scene_Player_skill_impact : ProtoBase 
{

	public int gid;              //物件id
	public int diffHP;            //血量
	public short itype;           //效果类型

	public Proto_C2S_Scene_Player_skill_impact() 
	{
		m_ModId = 2;
		m_MsgId = 43;
		// Packed id: 2 << 8 is 512, and 512 | 43 gives 555.
		m_ProtoId = m_ModId << 8 | m_MsgId;   
	}


	public override void write( Engine.ByteArray kByte ) 
	{
		// After the header come int, int, short in declaration order, with no role id.
		base.write( kByte );
		kByte.WriteInt( gid );
		kByte.WriteInt( diffHP );
		kByte.WriteShort( itype );
	}
}
