/*
 * Builds the module 4, message 36 request, which has no payload of its own; its id 1060 is 4 * 256
 * + 36.
 */
using Engine;
using Engine.Utility;

/// <summary>
///时装信息
/// </summary>
public class Proto_C2S_Bag_ReqFashionInfo : ProtoBase
{
    public Proto_C2S_Bag_ReqFashionInfo()
    {
       m_ModId = 4;
       m_MsgId = 36;
       m_ProtoId = 1060;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
