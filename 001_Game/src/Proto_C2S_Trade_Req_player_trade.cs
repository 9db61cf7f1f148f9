/*
 * Sends nothing beyond the base header, so module 13 message 3 identifies it.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Trade_Req_player_trade:ProtoBase
{
	 
	public Proto_C2S_Trade_Req_player_trade()
	{
		m_ModId = 13;
		m_MsgId = 3;
		m_ProtoId = 3331;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
	}
}
