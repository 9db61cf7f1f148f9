/*
 * Sends nothing beyond the base header, so module 28 message 1 identifies it.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Title_ReqInfo:ProtoBase
{
	 
	public Proto_C2S_Title_ReqInfo()
	{
		m_ModId = 28;
		m_MsgId = 1;
		m_ProtoId = 7169;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
	}
}
