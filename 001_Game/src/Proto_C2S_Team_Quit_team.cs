/*
 * Sends nothing beyond the base header, so module 14 message 9 identifies it.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Quit_team:ProtoBase
{
	 
	public Proto_C2S_Team_Quit_team()
	{
		m_ModId = 14;
		m_MsgId = 9;
		m_ProtoId = 3593;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
	}
}
