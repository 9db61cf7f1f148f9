/*
 * Builds the module 11, message 2 request: msgPos and msgId as shorts, then a short count and each
 * strParam string in list order. Its id 2818 is 11 * 256 + 2.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;

/// <summary>
///请求广播系统消息
/// </summary>
public class Proto_C2S_Common_Sysmsg_brocast : ProtoBase
{
    //消息广播位置
	public short msgPos;
    //系统消息编号
	public short msgId;
    //参数
	public List<string> strParam = new List<string>();
    public Proto_C2S_Common_Sysmsg_brocast()
    {
       m_ModId = 11;
       m_MsgId = 2;
       m_ProtoId = 2818;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
   short count = 0;
   int i = 0;
    kByte.WriteShort(msgPos);
    kByte.WriteShort(msgId);
   // Two parameters produce a count of 2 followed by two strings; an empty list writes only 0.
   count = (short) strParam.Count;
   kByte.WriteShort(count);
   for(i = 0; i < count; i++)
   {
    kByte.WriteString(strParam[i]);
   }
    }
}
