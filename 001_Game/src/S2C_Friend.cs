/*
 * Decodes module-6 replies about friends: apply, friend, search and suggestion lists,
 * single-friend notices, a removal by roleId, and three lists of 32-bit values. Four list decoders
 * and both notices use Proto_p_friend_info, so a change to that record's layout changes all six.
 * Lists are read as a 16-bit count and then that many items, appended in order to lists created
 * with the object.
 */
using System;
using System.Collections.Generic;

public class Proto_S2C_Friend_Get_friend_apply_list : ProtoBase {
    /// <summary>
    /// Entries keep buffer order; nothing here sorts them or removes duplicates.
    /// </summary>
    public List<Proto_p_friend_info> friendApplyList = new List<Proto_p_friend_info>();
    public Proto_S2C_Friend_Get_friend_apply_list(){
		m_ModId = 6;
		m_MsgId = 102;
		m_ProtoId = 1638;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 friendApplyListSize = 0;
		Int32 friendApplyList_i = 0;
        // A negative count from the buffer skips the loop, leaving the list empty.
        friendApplyListSize = kByte.ReadShort();
        for (friendApplyList_i = 0; friendApplyList_i < friendApplyListSize; friendApplyList_i++){
                    Proto_p_friend_info friendApplyList_i_Item = new Proto_p_friend_info();
                    friendApplyList_i_Item.read(kByte);
                    friendApplyList.Add(friendApplyList_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Friend_Get_friend_list : ProtoBase {
    public List<Proto_p_friend_info> friendList = new List<Proto_p_friend_info>();
    public Proto_S2C_Friend_Get_friend_list(){
		m_ModId = 6;
		m_MsgId = 101;
		// 1637 = 6 × 256 + 101, and the apply list's 1638 follows the same way from message 102.
		m_ProtoId = 1637;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 friendListSize = 0;
		Int32 friendList_i = 0;
        friendListSize = kByte.ReadShort();
        for (friendList_i = 0; friendList_i < friendListSize; friendList_i++){
                    Proto_p_friend_info friendList_i_Item = new Proto_p_friend_info();
                    friendList_i_Item.read(kByte);
                    friendList.Add(friendList_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Friend_Get_vigour_info : ProtoBase {
    /// <summary>
    /// give, got and get each hold 32-bit values and are read in that order.
    /// </summary>
    public List<Int32> give = new List<Int32>();
    public List<Int32> got = new List<Int32>();
    public List<Int32> get = new List<Int32>();
    public Proto_S2C_Friend_Get_vigour_info(){
		m_ModId = 6;
		m_MsgId = 108;
		m_ProtoId = 1644;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 giveSize = 0;
		Int32 give_i = 0;
        Int16 gotSize = 0;
		Int32 got_i = 0;
        Int16 getSize = 0;
		Int32 get_i = 0;
        // Three count-prefixed runs come back to back: with counts 2, 0 and 1 the buffer holds a
        // count, two ints, a count, a count and one int, and got stays empty.
        giveSize = kByte.ReadShort();
        for (give_i = 0; give_i < giveSize; give_i++){
                    give.Add(kByte.ReadInt());
        }
        // Read only after all give values, so its position depends on giveSize being exact.
        gotSize = kByte.ReadShort();
        for (got_i = 0; got_i < gotSize; got_i++){
                    got.Add(kByte.ReadInt());
        }
        // The get run closes the message; nothing is read after it.
        getSize = kByte.ReadShort();
        for (get_i = 0; get_i < getSize; get_i++){
                    get.Add(kByte.ReadInt());
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Friend_Notice_add_friend : ProtoBase {
    /// <summary>
    /// Filled in place by its own read; the add and apply notices share the same record layout and
    /// differ only in ids.
    /// </summary>
    public Proto_p_friend_info friend = new Proto_p_friend_info();
    public Proto_S2C_Friend_Notice_add_friend(){
		m_ModId = 6;
		m_MsgId = 103;
		m_ProtoId = 1639;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        friend.read(kByte);
        }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Friend_Notice_apply_friend : ProtoBase {
    public Proto_p_friend_info friend = new Proto_p_friend_info();
    public Proto_S2C_Friend_Notice_apply_friend(){
		m_ModId = 6;
		m_MsgId = 104;
		m_ProtoId = 1640;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        friend.read(kByte);
        }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Friend_Notice_del_friend : ProtoBase {
    public Int32 roleId;
    public Proto_S2C_Friend_Notice_del_friend(){
		m_ModId = 6;
		m_MsgId = 107;
		m_ProtoId = 1643;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // Removal carries only the 32-bit role id, not a full friend record.
        roleId = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Friend_Search_friend : ProtoBase {
    /// <summary>
    /// Search and suggestion results decode exactly like the friend list; only the class and
    /// message ids 105 and 106 differ.
    /// </summary>
    public List<Proto_p_friend_info> friendList = new List<Proto_p_friend_info>();
    public Proto_S2C_Friend_Search_friend(){
		m_ModId = 6;
		m_MsgId = 105;
		m_ProtoId = 1641;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 friendListSize = 0;
		Int32 friendList_i = 0;
        friendListSize = kByte.ReadShort();
        for (friendList_i = 0; friendList_i < friendListSize; friendList_i++){
                    Proto_p_friend_info friendList_i_Item = new Proto_p_friend_info();
                    friendList_i_Item.read(kByte);
                    friendList.Add(friendList_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Friend_Suggest_friend : ProtoBase {
    public List<Proto_p_friend_info> friendList = new List<Proto_p_friend_info>();
    public Proto_S2C_Friend_Suggest_friend(){
		m_ModId = 6;
		m_MsgId = 106;
		m_ProtoId = 1642;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 friendListSize = 0;
		Int32 friendList_i = 0;
        // Up to 32767 suggestions fit in one message.
        friendListSize = kByte.ReadShort();
        for (friendList_i = 0; friendList_i < friendListSize; friendList_i++){
                    Proto_p_friend_info friendList_i_Item = new Proto_p_friend_info();
                    friendList_i_Item.read(kByte);
                    friendList.Add(friendList_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
