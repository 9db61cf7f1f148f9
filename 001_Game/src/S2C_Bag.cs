/*
 * Decodes five module-4 replies. Each constructor stamps module, message and protocol ids, and
 * each protocol id equals module × 256 + message, e.g. 4 × 256 + 29 = 1053. Each read calls the
 * base read first, then pulls this class's fields in a fixed order from the same ByteArray, so the
 * order and read width must match what the sender writes or every later field shifts. Nested
 * records and list items fill themselves through their own read calls.
 */
using System;
using System.Collections.Generic;

public class Proto_S2C_Bag_RetItemInfo : ProtoBase {
    /// <summary>
    /// Created with the message, so read fills an existing object rather than assigning a new one.
    /// </summary>
    public Proto_detailItemInfo itemDetail = new Proto_detailItemInfo();
	public Proto_S2C_Bag_RetItemInfo(){
		m_ModId = 4;
		m_MsgId = 4;
		m_ProtoId = 1028;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        itemDetail.read(kByte);
	}

    /// <summary>
    /// Initialised in the type's static constructor, where GetCurrentMethod's DeclaringType is this
    /// class, so the value is the class's full name; each class here repeats the line to get its
    /// own name.
    /// </summary>
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Bag_RetItemStren : ProtoBase {
    public sbyte ret;
    public Int32 roleId;
    public Int16 pos;
    public Int16 slv;
    public Proto_S2C_Bag_RetItemStren(){
		m_ModId = 4;
		m_MsgId = 29;
		m_ProtoId = 1053;
	}
	public override void read(Engine.ByteArray kByte){
        base.read(kByte);
        // ret is a signed byte, -128 to 127; the four reads must stay in this order because each
        // advances the buffer.
        ret =       kByte.ReadByte();
        roleId =    kByte.ReadInt();
        pos =       kByte.ReadShort();
        slv =       kByte.ReadShort();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Bag_RetShiftFashion : ProtoBase {
    public Int32 itemId;
    public Proto_S2C_Bag_RetShiftFashion(){
		m_ModId = 4;
		m_MsgId = 39;
		m_ProtoId = 1063;
	}
	public override void read(Engine.ByteArray kByte){
        base.read(kByte);
        itemId = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Bag_RetSlot : ProtoBase {
    public sbyte ret;
    public Proto_S2C_Bag_RetSlot(){
		m_ModId = 4;
		m_MsgId = 22;
		m_ProtoId = 1046;
	}
	public override void read(Engine.ByteArray kByte){
        base.read(kByte);
        ret = kByte.ReadByte();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Bag_ShowItem : ProtoBase {
    public List<Proto_showItemInfo> itemList = new List<Proto_showItemInfo>();
    public Proto_S2C_Bag_ShowItem(){
		m_ModId = 4;
		m_MsgId = 20;
		m_ProtoId = 1044;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 itemListSize = 0;
		Int32 itemList_i = 0;
        // The count is 16-bit, so at most 32767 items; read appends, so reusing an instance keeps
        // earlier items.
        itemListSize = kByte.ReadShort();
        for (itemList_i = 0; itemList_i < itemListSize; itemList_i++){
                    Proto_showItemInfo itemList_i_Item = new Proto_showItemInfo();
                    itemList_i_Item.read(kByte);
                    itemList.Add(itemList_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
