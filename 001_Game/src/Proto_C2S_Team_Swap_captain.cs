/*
 * Sends one int, target_role_id, after the base header, under module 14 message 8 (14 * 256 + 8 =
 * 3592).
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Swap_captain:ProtoBase
{
	 public int target_role_id; 
	public Proto_C2S_Team_Swap_captain()
	{
		m_ModId = 14;
		m_MsgId = 8;
		m_ProtoId = 3592;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteInt(target_role_id);
	}
}
