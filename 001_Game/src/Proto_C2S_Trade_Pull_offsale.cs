/*
 * Sends a short tradeType and then an int uid after the base header. The trade buy request uses
 * the same layout, and this one differs only by message 9.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Trade_Pull_offsale:ProtoBase
{
	public short tradeType; public int uid; 
	public Proto_C2S_Trade_Pull_offsale()
	{
		m_ModId = 13;
		m_MsgId = 9;
		m_ProtoId = 3337;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(tradeType);
		kByte.WriteInt(uid);
	}
}
