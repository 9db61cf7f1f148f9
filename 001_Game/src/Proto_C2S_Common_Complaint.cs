/*
 * Builds the module 11, message 1 request, which writes type as a byte and then the title and
 * content strings in that order. Its id 2817 is 11 * 256 + 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///玩家投诉
/// </summary>
public class Proto_C2S_Common_Complaint : ProtoBase
{
    //投诉类型type
	public sbyte type;
    //投诉标题
	public string title;
    //投诉内容
	public string content;
    public Proto_C2S_Common_Complaint()
    {
       m_ModId = 11;
       m_MsgId = 1;
       m_ProtoId = 2817;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteByte(type);
    kByte.WriteString(title);
    kByte.WriteString(content);
    }
}
