/*
 * Decodes the bag contents as a counted list of Proto_detailItemInfo entries after the base
 * header. read appends to itemList, so entries already in the list stay ahead of the new ones.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Bag_RetBagInfo : ProtoBase 

{






 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public List<Proto_detailItemInfo> itemList  = new List<Proto_detailItemInfo>(); 
	public Proto_S2C_Bag_RetBagInfo()
	{
		m_ModId = 4;
		m_MsgId = 2;
		m_ProtoId = 1026;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short itemListCount =kByte.ReadShort();
		int itemListIndex = 0;
		for(;itemListIndex<itemListCount;itemListIndex++){
			Proto_detailItemInfo itemList_item = new Proto_detailItemInfo();
			itemList_item.read(kByte);
			 itemList.Add(itemList_item);
		}
		
	}
}
