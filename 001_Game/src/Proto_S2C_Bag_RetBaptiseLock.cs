/*
 * Decodes two signed bytes after the base header, location first and lock_stat second. Swapping
 * these reads would swap the two values.
 */
using UnityEngine;
using System.Reflection;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Bag_RetBaptiseLock : ProtoBase 

{



 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public sbyte location; public sbyte lock_stat; 
	public Proto_S2C_Bag_RetBaptiseLock()
	{
		m_ModId = 4;
		m_MsgId = 25;
		m_ProtoId = 1049;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		location =kByte.ReadByte();
		lock_stat =kByte.ReadByte();
	}
}
