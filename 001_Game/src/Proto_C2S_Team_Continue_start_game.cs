/*
 * Sends nothing beyond the base header, so only module 14 message 16 identifies this message.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Continue_start_game:ProtoBase
{
	 
	public Proto_C2S_Team_Continue_start_game()
	{
		m_ModId = 14;
		m_MsgId = 16;
		m_ProtoId = 3600;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
	}
}
