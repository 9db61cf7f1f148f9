/*
 * Builds the module 4, message 3 request: the base output, then pos as a short, then roleId as an
 * int. Its id 1027 is 4 * 256 + 3.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求物品信息
/// </summary>
public class Proto_C2S_Bag_ReqItemInfo : ProtoBase
{
    //物品位置
	public short pos;
    //role_id
	public int roleId;
    public Proto_C2S_Bag_ReqItemInfo()
    {
       m_ModId = 4;
       m_MsgId = 3;
       m_ProtoId = 1027;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteShort(pos);
    kByte.WriteInt(roleId);
    }
}
