/*
 * Builds the module 8, message 6 request, which appends mailId as an int after the base output;
 * its id 2054 is 8 * 256 + 6.
 */
using Engine;
using Engine.Utility;

/// <summary>
///阅读邮件
/// </summary>
public class Proto_C2S_Mail_Read : ProtoBase
{
    public int mailId;
    public Proto_C2S_Mail_Read()
    {
       m_ModId = 8;
       m_MsgId = 6;
       m_ProtoId = 2054;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(mailId);
    }
}
