/*
 * Builds the module 4, message 1 request, which has no body beyond the base output; its id 1025 is
 * 4 * 256 + 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///玩家背包信息请求
/// </summary>
public class Proto_C2S_Bag_ReqBagInfo : ProtoBase
{
    public Proto_C2S_Bag_ReqBagInfo()
    {
       m_ModId = 4;
       m_MsgId = 1;
       m_ProtoId = 1025;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
