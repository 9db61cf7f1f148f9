/*
 * Builds the module 9, message 1 request: recvId as an int, msg_content as a string, then a short
 * count and each voice_msg byte in list order. Its id 2305 is 9 * 256 + 1.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;

/// <summary>
///请求发送私聊
/// </summary>
public class Proto_C2S_Chat_Send_private_chat : ProtoBase
{
    //接受者id
	public int recvId;
    //聊天内容
	public string msg_content;
    //语音内容
	public List<sbyte> voice_msg = new List<sbyte>();
    public Proto_C2S_Chat_Send_private_chat()
    {
       m_ModId = 9;
       m_MsgId = 1;
       m_ProtoId = 2305;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
   short count = 0;
   int i = 0;
    kByte.WriteInt(recvId);
    kByte.WriteString(msg_content);
   // The count prefix tells the reader how many bytes follow, so an empty list writes just 0.
   count = (short) voice_msg.Count;
   kByte.WriteShort(count);
   for(i = 0; i < count; i++)
   {
    kByte.WriteByte(voice_msg[i]);
   }
    }
}
