/*
 * Sends nothing beyond the base header, so only module 14 message 2 identifies this message.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Create_team:ProtoBase
{
	 
	public Proto_C2S_Team_Create_team()
	{
		m_ModId = 14;
		m_MsgId = 2;
		m_ProtoId = 3586;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
	}
}
