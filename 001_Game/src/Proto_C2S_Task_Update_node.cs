/*
 * Sends one short, taskId, after the base header, under module 3 message 5 (3 * 256 + 5 = 773).
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Task_Update_node:ProtoBase
{
	 public short taskId; 
	public Proto_C2S_Task_Update_node()
	{
		m_ModId = 3;
		m_MsgId = 5;
		m_ProtoId = 773;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(taskId);
	}
}
