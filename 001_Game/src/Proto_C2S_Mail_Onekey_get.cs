/*
 * Builds the module 8, message 4 request, which carries no fields of its own; its id 2052 is 8 *
 * 256 + 4.
 */
using Engine;
using Engine.Utility;

/// <summary>
///一键领取附件
/// </summary>
public class Proto_C2S_Mail_Onekey_get : ProtoBase
{
    public Proto_C2S_Mail_Onekey_get()
    {
       m_ModId = 8;
       m_MsgId = 4;
       m_ProtoId = 2052;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
