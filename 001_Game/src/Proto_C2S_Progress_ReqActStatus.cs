/*
 * Builds the module 7, message 8 request, which has nothing after the base output; its id 1800 is
 * 7 * 256 + 8.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求活动状态
/// </summary>
public class Proto_C2S_Progress_ReqActStatus : ProtoBase
{
    public Proto_C2S_Progress_ReqActStatus()
    {
       m_ModId = 7;
       m_MsgId = 8;
       m_ProtoId = 1800;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
