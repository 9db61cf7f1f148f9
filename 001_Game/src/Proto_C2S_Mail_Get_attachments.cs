/*
 * Builds the module 8, message 2 request, which writes mailId as an int after the base output; its
 * id 2050 is 8 * 256 + 2.
 */
using Engine;
using Engine.Utility;

/// <summary>
///提取附件
/// </summary>
public class Proto_C2S_Mail_Get_attachments : ProtoBase
{
    public int mailId;
    public Proto_C2S_Mail_Get_attachments()
    {
       m_ModId = 8;
       m_MsgId = 2;
       m_ProtoId = 2050;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(mailId);
    }
}
