/*
 * Decodes trade-module replies: item listings with gold totals, a player's trade items,
 * single-byte results for listing, delisting and buying, and a price quote. Every read calls
 * base.read first and then takes fields in order. The two item-list messages read a short count of
 * Proto_tradeItemInfo records, each of which consumes its own bytes.
 */
using Engine;
public class Proto_S2C_Trade_Ret_onsale : ProtoBase {
    public System.Collections.Generic.List<Proto_tradeItemInfo> itemDetail = new System.Collections.Generic.List<Proto_tradeItemInfo>();
    public int realGold;
    public int gold;

	public Proto_S2C_Trade_Ret_onsale(){
		m_ModId = 13;
		m_MsgId = 2;
		// 13 × 256 + 2 = 3330; every constructor here follows m_ModId × 256 + m_MsgId.
		m_ProtoId = 3330;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_itemDetail = 0;
		int i_itemDetail = 0;
        // A zero or negative count yields an empty itemDetail, because the loop condition fails
        // before any record is read.
        count_itemDetail = kByte.ReadShort();
        for(i_itemDetail=0; i_itemDetail < count_itemDetail; i_itemDetail++)
        {
            Proto_tradeItemInfo tmp = new Proto_tradeItemInfo();
            tmp.read(kByte);
            itemDetail.Add(tmp);
        }
        // realGold and gold come after the last item record, so their position depends on every
        // record reading exactly its own bytes.
        realGold = kByte.ReadInt();
        gold = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Trade_Ret_player_trade : ProtoBase {
    public System.Collections.Generic.List<Proto_tradeItemInfo> itemDetail = new System.Collections.Generic.List<Proto_tradeItemInfo>();

	public Proto_S2C_Trade_Ret_player_trade(){
		m_ModId = 13;
		m_MsgId = 4;
		m_ProtoId = 3332;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_itemDetail = 0;
		int i_itemDetail = 0;
        count_itemDetail = kByte.ReadShort();
        for(i_itemDetail=0; i_itemDetail < count_itemDetail; i_itemDetail++)
        {
            Proto_tradeItemInfo tmp = new Proto_tradeItemInfo();
            tmp.read(kByte);
            // As in the onsale reply, this list only grows, so a second read on the same instance
            // appends.
            itemDetail.Add(tmp);
        }
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Trade_Ret_pull_offsale : ProtoBase {
    public sbyte ret;
    public int uid;

	public Proto_S2C_Trade_Ret_pull_offsale(){
		m_ModId = 13;
		m_MsgId = 10;
		m_ProtoId = 3338;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        ret = kByte.ReadByte();
        // uid follows the result byte.
        uid = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Trade_Ret_push_onsale : ProtoBase {
    public sbyte ret;

	public Proto_S2C_Trade_Ret_push_onsale(){
		m_ModId = 13;
		m_MsgId = 6;
		m_ProtoId = 3334;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        ret = kByte.ReadByte();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Trade_Ret_req_onsale_price : ProtoBase {
    public short pos;
    public int bindGold;
    public int gold;

	public Proto_S2C_Trade_Ret_req_onsale_price(){
		m_ModId = 13;
		m_MsgId = 8;
		m_ProtoId = 3336;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        // pos is a short read ahead of the two int prices, bindGold then gold.
        pos = kByte.ReadShort();
        bindGold = kByte.ReadInt();
        gold = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Trade_Ret_trade_buy : ProtoBase {
    public sbyte ret;

	public Proto_S2C_Trade_Ret_trade_buy(){
		m_ModId = 13;
		m_MsgId = 12;
		m_ProtoId = 3340;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        // The result byte is the whole payload.
        ret = kByte.ReadByte();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
