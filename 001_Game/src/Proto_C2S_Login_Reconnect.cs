/*
 * Builds the module 1, message 9 request: csid, ceid and sid as three ints, then the guid string.
 * Its id 265 is 1 * 256 + 9.
 */
using Engine;
using Engine.Utility;

/// <summary>
///重连请求
/// </summary>
public class Proto_C2S_Login_Reconnect : ProtoBase
{
    //客户端流水号
	public int csid;
    //客户端收到网关流水号
	public int ceid;
    //服务器流水号
	public int sid;
    //玩家唯一标识
	public string guid;
    public Proto_C2S_Login_Reconnect()
    {
       m_ModId = 1;
       m_MsgId = 9;
       m_ProtoId = 265;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    // The three ints must precede the string in exactly this order, since the fields are
    // identified only by their position.
    kByte.WriteInt(csid);
    kByte.WriteInt(ceid);
    kByte.WriteInt(sid);
    kByte.WriteString(guid);
    }
}
