/*
 * Decodes one signed byte into res after the base header. The ids are module 23, message 7 and
 * protocol 5895.
 */
using UnityEngine;
using System.Reflection;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Arena_RetAddFightNum : ProtoBase 

{




 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public sbyte res; 
	public Proto_S2C_Arena_RetAddFightNum()
	{
		m_ModId = 23;
		m_MsgId = 7;
		m_ProtoId = 5895;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		res =kByte.ReadByte();
	}
}
