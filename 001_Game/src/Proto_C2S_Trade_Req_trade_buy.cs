/*
 * Sends a short tradeType and then an int uid after the base header. This is the same layout as
 * the off-sale request, but under message 11.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Trade_Req_trade_buy:ProtoBase
{
	public short tradeType; public int uid; 
	public Proto_C2S_Trade_Req_trade_buy()
	{
		m_ModId = 13;
		m_MsgId = 11;
		m_ProtoId = 3339;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(tradeType);
		kByte.WriteInt(uid);
	}
}
