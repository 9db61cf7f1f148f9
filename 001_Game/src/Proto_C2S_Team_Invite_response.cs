/*
 * Sends the int team_id and then the single byte result after the base header, in that order,
 * under module 14 message 14.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Invite_response:ProtoBase
{
	public int team_id; public sbyte result; 
	public Proto_C2S_Team_Invite_response()
	{
		m_ModId = 14;
		m_MsgId = 14;
		m_ProtoId = 3598;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteInt(team_id);
		kByte.WriteByte(result);
	}
}
