/*
 * After the base header, sends the short pos, the ints bindGold and gold, and the short saleNum,
 * strictly in that order, under module 13 message 5.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Trade_Push_onsale:ProtoBase
{
	public short pos; public int bindGold; public int gold; public short saleNum; 
	public Proto_C2S_Trade_Push_onsale()
	{
		m_ModId = 13;
		m_MsgId = 5;
		m_ProtoId = 3333;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(pos);
		kByte.WriteInt(bindGold);
		kByte.WriteInt(gold);
		kByte.WriteShort(saleNum);
	}
}
