/*
 * Sends one short, taskId, after the base header, under module 3 message 6 (3 * 256 + 6 = 774).
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Task_Forgo_task:ProtoBase
{
	 public short taskId; 
	public Proto_C2S_Task_Forgo_task()
	{
		m_ModId = 3;
		m_MsgId = 6;
		m_ProtoId = 774;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(taskId);
	}
}
