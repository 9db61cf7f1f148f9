/*
 * Builds the module 6, message 6 request, which has no fields of its own; its id 1542 is 6 * 256 +
 * 6.
 */
using Engine;
using Engine.Utility;

/// <summary>
///推荐好友
/// </summary>
public class Proto_C2S_Friend_Suggest_friend : ProtoBase
{
    public Proto_C2S_Friend_Suggest_friend()
    {
       m_ModId = 6;
       m_MsgId = 6;
       m_ProtoId = 1542;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
