/*
 * Builds the module 23, message 8 request, which carries no fields of its own; its id 5896 is 23 *
 * 256 + 8.
 */
using Engine;
using Engine.Utility;

/// <summary>
///冷却清除
/// </summary>
public class Proto_C2S_Arena_ReqClearCd : ProtoBase
{
    public Proto_C2S_Arena_ReqClearCd()
    {
       m_ModId = 23;
       m_MsgId = 8;
       m_ProtoId = 5896;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
