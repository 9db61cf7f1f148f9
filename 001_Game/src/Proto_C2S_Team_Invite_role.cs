/*
 * Sends one int, role_id, after the base header, under module 14 message 12 (protocol 3596).
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Invite_role:ProtoBase
{
	 public int role_id; 
	public Proto_C2S_Team_Invite_role()
	{
		m_ModId = 14;
		m_MsgId = 12;
		m_ProtoId = 3596;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteInt(role_id);
	}
}
