/*
 * Builds the module 23, message 3 request, which has nothing after the base output; its id 5891 is
 * 23 * 256 + 3.
 */
using Engine;
using Engine.Utility;

/// <summary>
///获取竞技时限奖励
/// </summary>
public class Proto_C2S_Arena_ReqGetAward : ProtoBase
{
    public Proto_C2S_Arena_ReqGetAward()
    {
       m_ModId = 23;
       m_MsgId = 3;
       m_ProtoId = 5891;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
