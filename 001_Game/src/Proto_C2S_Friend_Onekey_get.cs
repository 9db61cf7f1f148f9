/*
 * Builds the module 6, message 12 request, which has no body of its own; its id 1548 is 6 * 256 +
 * 12.
 */
using Engine;
using Engine.Utility;

/// <summary>
///一键收取
/// </summary>
public class Proto_C2S_Friend_Onekey_get : ProtoBase
{
    public Proto_C2S_Friend_Onekey_get()
    {
       m_ModId = 6;
       m_MsgId = 12;
       m_ProtoId = 1548;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
