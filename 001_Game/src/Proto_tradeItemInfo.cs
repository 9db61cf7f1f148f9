/*
 * One entry of the consignment market, known by its sale uid (what Trade_Pull_offsale and
 * Trade_Req_trade_buy name). Nested record of Trade_Ret_onsale and Trade_Ret_player_trade.
 */
using Engine;
public class Proto_tradeItemInfo:ProtoBase{
    public int uid;
    public Proto_tradeItemInfo(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        uid = kByte.ReadInt();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(uid);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
