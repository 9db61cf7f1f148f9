/*
 * Builds the module 4, message 9 request, which writes pos and then num, each as a short, after
 * the base output. Its id 1033 is 4 * 256 + 9.
 */
using Engine;
using Engine.Utility;

/// <summary>
///使用物品请求
/// </summary>
public class Proto_C2S_Bag_UseItem : ProtoBase
{
    //物品位置
	public short pos;
    //使用物品数量
	public short num;
    public Proto_C2S_Bag_UseItem()
    {
       m_ModId = 4;
       m_MsgId = 9;
       m_ProtoId = 1033;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteShort(pos);
    kByte.WriteShort(num);
    }
}
