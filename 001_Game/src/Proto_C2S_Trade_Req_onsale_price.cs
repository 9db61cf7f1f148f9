/*
 * Sends one short, pos, after the base header, under module 13 message 7 (protocol 3335).
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Trade_Req_onsale_price:ProtoBase
{
	 public short pos; 
	public Proto_C2S_Trade_Req_onsale_price()
	{
		m_ModId = 13;
		m_MsgId = 7;
		m_ProtoId = 3335;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(pos);
	}
}
