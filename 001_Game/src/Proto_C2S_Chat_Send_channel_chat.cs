/*
 * Builds the module 9, message 3 request: channel_type as a byte, msg_content as a string, then
 * voice_msg as a short count followed by one byte per entry. Its id 2307 is 9 * 256 + 3.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;

/// <summary>
///请求发送频道聊天
/// </summary>
public class Proto_C2S_Chat_Send_channel_chat : ProtoBase
{
    //聊天频道类型
	public sbyte channel_type;
    //聊天内容
	public string msg_content;
    //语音记录
	public List<sbyte> voice_msg = new List<sbyte>();
    public Proto_C2S_Chat_Send_channel_chat()
    {
       m_ModId = 9;
       m_MsgId = 3;
       m_ProtoId = 2307;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
   short count = 0;
   int i = 0;
    kByte.WriteByte(channel_type);
    kByte.WriteString(msg_content);
   // With no voice data, only a zero count follows the text; five bytes of voice write 5 and then
   // those five bytes.
   count = (short) voice_msg.Count;
   kByte.WriteShort(count);
   for(i = 0; i < count; i++)
   {
    kByte.WriteByte(voice_msg[i]);
   }
    }
}
