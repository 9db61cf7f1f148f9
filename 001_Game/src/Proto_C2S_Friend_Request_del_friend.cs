/*
 * Builds the module 6, message 7 request, which writes roleId as an int after the base output; its
 * id 1543 is 6 * 256 + 7.
 */
using Engine;
using Engine.Utility;

/// <summary>
///删除好友
/// </summary>
public class Proto_C2S_Friend_Request_del_friend : ProtoBase
{
    //好友roleId
	public int roleId;
    public Proto_C2S_Friend_Request_del_friend()
    {
       m_ModId = 6;
       m_MsgId = 7;
       m_ProtoId = 1543;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    }
}
