/*
 * Sends one short, taskId, after the base header, under module 3 message 3 (3 * 256 + 3 = 771).
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Task_Sumbit_task:ProtoBase
{
	 public short taskId; 
	public Proto_C2S_Task_Sumbit_task()
	{
		m_ModId = 3;
		m_MsgId = 3;
		m_ProtoId = 771;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(taskId);
	}
}
