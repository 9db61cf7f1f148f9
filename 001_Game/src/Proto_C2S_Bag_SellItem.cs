/*
 * Builds the module 4, message 8 request, which writes pos as a short after the base output; its
 * id 1032 is 4 * 256 + 8.
 */
using Engine;
using Engine.Utility;

/// <summary>
///出售物品请求
/// </summary>
public class Proto_C2S_Bag_SellItem : ProtoBase
{
    //物品位置
	public short pos;
    public Proto_C2S_Bag_SellItem()
    {
       m_ModId = 4;
       m_MsgId = 8;
       m_ProtoId = 1032;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteShort(pos);
    }
}
