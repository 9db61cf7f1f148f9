/*
 * Sends trigger data aimed at one role. write emits the base header and the int toroleid, then
 * three lists: ints for idlist, and strings for conditionlist and actionlist. Each list carries
 * its own 16-bit count, so the code does not tie their lengths to one another.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using Engine.Utility;

public class Proto_C2S_Scene_Trigger_sync:ProtoBase
{
	public int toroleid; public List<int> idlist  = new List<int>(); public List<string> conditionlist  = new List<string>(); public List<string> actionlist  = new List<string>(); 
	public Proto_C2S_Scene_Trigger_sync()
	{
		m_ModId = 2;
		m_MsgId = 65;
		m_ProtoId = 577;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteInt(toroleid);
		// Example: an empty idlist writes only the count 0, and the conditionlist block follows
		// directly.
		short idlistCount = (short)idlist.Count;kByte.WriteShort(idlistCount);
		int idlistIndex = 0;
		for(;idlistIndex<idlistCount;idlistIndex++){
			kByte.WriteInt(idlist[idlistIndex]);
		}short conditionlistCount = (short)conditionlist.Count;kByte.WriteShort(conditionlistCount);
		int conditionlistIndex = 0;
		for(;conditionlistIndex<conditionlistCount;conditionlistIndex++){
			kByte.WriteString(conditionlist[conditionlistIndex]);
		}short actionlistCount = (short)actionlist.Count;kByte.WriteShort(actionlistCount);
		int actionlistIndex = 0;
		for(;actionlistIndex<actionlistCount;actionlistIndex++){
			kByte.WriteString(actionlist[actionlistIndex]);
		}
	}
}
