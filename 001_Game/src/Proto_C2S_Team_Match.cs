/*
 * Sends nothing beyond the base header, so module 14 message 11 identifies it.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Match:ProtoBase
{
	 
	public Proto_C2S_Team_Match()
	{
		m_ModId = 14;
		m_MsgId = 11;
		m_ProtoId = 3595;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
	}
}
