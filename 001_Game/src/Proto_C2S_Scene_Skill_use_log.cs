/*
 * Sends a list of skill log entries. write emits the base header and a 16-bit count, then each
 * Proto_p_skill_log entry writes itself in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using Engine.Utility;

public class Proto_C2S_Scene_Skill_use_log:ProtoBase
{
	 public List<Proto_p_skill_log> logs  = new List<Proto_p_skill_log>(); 
	public Proto_C2S_Scene_Skill_use_log()
	{
		m_ModId = 2;
		m_MsgId = 78;
		m_ProtoId = 590;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		short logsCount = (short)logs.Count;kByte.WriteShort(logsCount);
		int logsIndex = 0;
		for(;logsIndex<logsCount;logsIndex++){
			logs[logsIndex].write(kByte);
		}
	}
}
