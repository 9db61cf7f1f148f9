/*
 * Builds the module 6, message 2 request, which has no payload of its own; its id 1538 is 6 * 256
 * + 2.
 */
using Engine;
using Engine.Utility;

/// <summary>
///获取申请列表
/// </summary>
public class Proto_C2S_Friend_Get_friend_apply_list : ProtoBase
{
    public Proto_C2S_Friend_Get_friend_apply_list()
    {
       m_ModId = 6;
       m_MsgId = 2;
       m_ProtoId = 1538;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
