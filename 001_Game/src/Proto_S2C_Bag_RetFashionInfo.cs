/*
 * Decodes a counted list of int item ids, then showItemId. On the wire the list comes first, even
 * though showItemId is declared before it.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Bag_RetFashionInfo : ProtoBase 

{





 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public int showItemId;  public List<int> itemId  = new List<int>(); 
	public Proto_S2C_Bag_RetFashionInfo()
	{
		m_ModId = 4;
		m_MsgId = 37;
		m_ProtoId = 1061;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short itemIdCount =kByte.ReadShort();
		int itemIdIndex = 0;
		for(;itemIdIndex<itemIdCount;itemIdIndex++){
			 itemId.Add(kByte.ReadInt());
		}
		// showItemId is read only after every itemId entry, so it lands correctly only if the
		// count matches what was sent.
		showItemId =kByte.ReadInt();
	}
}
