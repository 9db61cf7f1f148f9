/*
 * Builds the module 6, message 1 request, which writes only the base output; its id 1537 is 6 *
 * 256 + 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///获取好友列表
/// </summary>
public class Proto_C2S_Friend_Get_friend_list : ProtoBase
{
    public Proto_C2S_Friend_Get_friend_list()
    {
       m_ModId = 6;
       m_MsgId = 1;
       m_ProtoId = 1537;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
