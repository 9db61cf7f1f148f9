/*
 * Builds the module 7, message 1 request, which has no fields of its own; its id 1793 is 7 * 256 +
 * 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///玩家进度请求
/// </summary>
public class Proto_C2S_Progress_Progress_req : ProtoBase
{
    public Proto_C2S_Progress_Progress_req()
    {
       m_ModId = 7;
       m_MsgId = 1;
       m_ProtoId = 1793;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
