/*
 * Builds the module 8, message 1 request, which has no payload of its own; its id 2049 is 8 * 256
 * + 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///获取邮件列表
/// </summary>
public class Proto_C2S_Mail_Get_list : ProtoBase
{
    public Proto_C2S_Mail_Get_list()
    {
       m_ModId = 8;
       m_MsgId = 1;
       m_ProtoId = 2049;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
