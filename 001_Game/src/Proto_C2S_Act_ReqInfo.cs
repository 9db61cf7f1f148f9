/*
 * Builds the module 27, message 1 request, which has no body of its own; its id 6913 is 27 * 256 +
 * 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///活动信息
/// </summary>
public class Proto_C2S_Act_ReqInfo : ProtoBase
{
    public Proto_C2S_Act_ReqInfo()
    {
       m_ModId = 27;
       m_MsgId = 1;
       m_ProtoId = 6913;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
