/*
 * Decodes a server reply that holds a list of activity entries. read consumes the base header and
 * a 16-bit count, then for each count creates a Proto_p_act_info, has it read itself and appends
 * it.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Act_RspInfo : ProtoBase 

{






 /// <summary>
 /// Holds this class's full type name, taken through reflection when the static field is
 /// initialized.
 /// </summary>
 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public List<Proto_p_act_info> act_list  = new List<Proto_p_act_info>(); 
	public Proto_S2C_Act_RspInfo()
	{
		m_ModId = 27;
		m_MsgId = 2;
		m_ProtoId = 6914;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short act_listCount =kByte.ReadShort();
		int act_listIndex = 0;
		for(;act_listIndex<act_listCount;act_listIndex++){
			Proto_p_act_info act_list_item = new Proto_p_act_info();
			act_list_item.read(kByte);
			 // Items are appended, so any entries already in act_list stay in front of the new
			 // ones.
			 act_list.Add(act_list_item);
		}
		
	}
}
