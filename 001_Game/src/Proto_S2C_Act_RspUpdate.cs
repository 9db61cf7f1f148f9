/*
 * Decodes a single activity entry after the base header. The entry is read in place into the act
 * instance created with the message, so no new entry is allocated per read.
 */
using UnityEngine;
using System.Reflection;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Act_RspUpdate : ProtoBase 

{






 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public Proto_p_act_info act  = new Proto_p_act_info(); 
	public Proto_S2C_Act_RspUpdate()
	{
		m_ModId = 27;
		m_MsgId = 3;
		m_ProtoId = 6915;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		act.read(kByte);
	}
}
