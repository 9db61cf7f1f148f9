/*
 * Builds the module 8, message 3 request, which appends mailId as an int after the base output;
 * its id 2051 is 8 * 256 + 3.
 */
using Engine;
using Engine.Utility;

/// <summary>
///删除邮件
/// </summary>
public class Proto_C2S_Mail_Delete : ProtoBase
{
    public int mailId;
    public Proto_C2S_Mail_Delete()
    {
       m_ModId = 8;
       m_MsgId = 3;
       m_ProtoId = 2051;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(mailId);
    }
}
