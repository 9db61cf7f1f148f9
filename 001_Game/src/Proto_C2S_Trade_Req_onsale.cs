/*
 * Sends a filtered page request after the base header: the short tradeType, then three single
 * bytes (useLv, quality and sortType), then the short page.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Trade_Req_onsale:ProtoBase
{
	public short tradeType; public sbyte useLv; public sbyte quality; public sbyte sortType; public short page; 
	public Proto_C2S_Trade_Req_onsale()
	{
		m_ModId = 13;
		m_MsgId = 1;
		m_ProtoId = 3329;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(tradeType);
		kByte.WriteByte(useLv);
		kByte.WriteByte(quality);
		kByte.WriteByte(sortType);
		kByte.WriteShort(page);
	}
}
