/*
 * Builds the module 6, message 11 request, which has no payload beyond the base output; its id
 * 1547 is 6 * 256 + 11.
 */
using Engine;
using Engine.Utility;

/// <summary>
///一键赠送
/// </summary>
public class Proto_C2S_Friend_Onekey_give : ProtoBase
{
    public Proto_C2S_Friend_Onekey_give()
    {
       m_ModId = 6;
       m_MsgId = 11;
       m_ProtoId = 1547;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
