/*
 * Builds the module 9, message 9 request, which writes recvId as an int after the base output; its
 * id 2313 is 9 * 256 + 9.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求清除所有聊天记录
/// </summary>
public class Proto_C2S_Chat_Clear_chat_logger : ProtoBase
{
    //接收者id
	public int recvId;
    public Proto_C2S_Chat_Clear_chat_logger()
    {
       m_ModId = 9;
       m_MsgId = 9;
       m_ProtoId = 2313;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(recvId);
    }
}
