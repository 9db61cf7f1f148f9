/*
 * Builds the module 23, message 1 request, which has no payload beyond the base output; its id
 * 5889 is 23 * 256 + 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///竞技基本信息
/// </summary>
public class Proto_C2S_Arena_ReqArenaInfo : ProtoBase
{
    public Proto_C2S_Arena_ReqArenaInfo()
    {
       m_ModId = 23;
       m_MsgId = 1;
       m_ProtoId = 5889;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
