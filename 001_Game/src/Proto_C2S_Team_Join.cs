/*
 * Sends one int, team_id, after the base header, under module 14 message 6.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Join:ProtoBase
{
	 public int team_id; 
	public Proto_C2S_Team_Join()
	{
		m_ModId = 14;
		m_MsgId = 6;
		m_ProtoId = 3590;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteInt(team_id);
	}
}
