/*
 * Builds the module 9, message 11 request, which has no payload of its own; its id 2315 is 9 * 256
 * + 11.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求聊天对象列表
/// </summary>
public class Proto_C2S_Chat_Get_contrct : ProtoBase
{
    public Proto_C2S_Chat_Get_contrct()
    {
       m_ModId = 9;
       m_MsgId = 11;
       m_ProtoId = 2315;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
