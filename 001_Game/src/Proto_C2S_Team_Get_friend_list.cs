/*
 * Sends a single signed byte, type, after the base header, under module 14 message 4.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Team_Get_friend_list:ProtoBase
{
	 public sbyte type; 
	public Proto_C2S_Team_Get_friend_list()
	{
		m_ModId = 14;
		m_MsgId = 4;
		m_ProtoId = 3588;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteByte(type);
	}
}
