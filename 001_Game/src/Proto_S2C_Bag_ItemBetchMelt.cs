/*
 * Decodes a list of bag positions. After the base header it reads a 16-bit count and then that
 * many shorts, appending each one to pos.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Bag_ItemBetchMelt : ProtoBase 

{




 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public List<short> pos  = new List<short>(); 
	public Proto_S2C_Bag_ItemBetchMelt()
	{
		m_ModId = 4;
		m_MsgId = 19;
		m_ProtoId = 1043;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short posCount =kByte.ReadShort();
		int posIndex = 0;
		for(;posIndex<posCount;posIndex++){
			 // Example: a count of 2 followed by 5 and 8 adds 5 and 8 after any entries pos
			 // already held.
			 pos.Add(kByte.ReadShort());
		}
		
	}
}
