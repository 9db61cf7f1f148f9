/*
 * Builds the module 8, message 5 request, which writes nothing after the base output; its id 2053
 * is 8 * 256 + 5.
 */
using Engine;
using Engine.Utility;

/// <summary>
///一键删除邮件
/// </summary>
public class Proto_C2S_Mail_Onekey_delete : ProtoBase
{
    public Proto_C2S_Mail_Onekey_delete()
    {
       m_ModId = 8;
       m_MsgId = 5;
       m_ProtoId = 2053;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
