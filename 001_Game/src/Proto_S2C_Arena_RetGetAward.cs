/*
 * Decodes one int into time after the base header. The ids are module 23, message 4 and protocol
 * 5892.
 */
using UnityEngine;
using System.Reflection;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Arena_RetGetAward : ProtoBase 

{




 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public int time; 
	public Proto_S2C_Arena_RetGetAward()
	{
		m_ModId = 23;
		m_MsgId = 4;
		m_ProtoId = 5892;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		time =kByte.ReadInt();
	}
}
