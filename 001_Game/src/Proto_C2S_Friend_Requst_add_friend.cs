/*
 * Builds the module 6, message 3 request, which appends roleId as an int after the base output;
 * its id 1539 is 6 * 256 + 3.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求添加好友
/// </summary>
public class Proto_C2S_Friend_Requst_add_friend : ProtoBase
{
    //好友roleId
	public int roleId;
    public Proto_C2S_Friend_Requst_add_friend()
    {
       m_ModId = 6;
       m_MsgId = 3;
       m_ProtoId = 1539;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    }
}
