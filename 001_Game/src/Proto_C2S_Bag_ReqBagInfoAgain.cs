/*
 * Builds the module 4, message 16 request, which carries no fields of its own; its id 1040 is 4 *
 * 256 + 16.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求全背包信息
/// </summary>
public class Proto_C2S_Bag_ReqBagInfoAgain : ProtoBase
{
    public Proto_C2S_Bag_ReqBagInfoAgain()
    {
       m_ModId = 4;
       m_MsgId = 16;
       m_ProtoId = 1040;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
