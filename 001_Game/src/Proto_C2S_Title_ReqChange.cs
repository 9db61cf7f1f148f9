/*
 * Sends one int, title_id, after the base header, under module 28 message 3 (protocol 7171).
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Title_ReqChange:ProtoBase
{
	 public int title_id; 
	public Proto_C2S_Title_ReqChange()
	{
		m_ModId = 28;
		m_MsgId = 3;
		m_ProtoId = 7171;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteInt(title_id);
	}
}
