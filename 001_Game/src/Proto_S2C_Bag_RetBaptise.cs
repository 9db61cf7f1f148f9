/*
 * Decodes a baptise result after the base header: the int roleId, the short pos, then a 16-bit
 * count of Proto_baptise_attr entries. Each entry is created fresh, read from the buffer and
 * appended to baptiseAttr.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Bag_RetBaptise : ProtoBase 

{







 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public int roleId; public short pos;  public List<Proto_baptise_attr> baptiseAttr  = new List<Proto_baptise_attr>(); 
	public Proto_S2C_Bag_RetBaptise()
	{
		m_ModId = 4;
		m_MsgId = 27;
		m_ProtoId = 1051;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		roleId =kByte.ReadInt();
		pos =kByte.ReadShort();
		// A count of zero leaves baptiseAttr as it was and ends the read.
		short baptiseAttrCount =kByte.ReadShort();
		int baptiseAttrIndex = 0;
		for(;baptiseAttrIndex<baptiseAttrCount;baptiseAttrIndex++){
			Proto_baptise_attr baptiseAttr_item = new Proto_baptise_attr();
			baptiseAttr_item.read(kByte);
			 baptiseAttr.Add(baptiseAttr_item);
		}
		
	}
}
