/*
 * Builds the module 6, message 4 request, which writes roleId as an int and then op as a single
 * byte. Its id 1540 is 6 * 256 + 4.
 */
using Engine;
using Engine.Utility;

/// <summary>
///回复好友请求
/// </summary>
public class Proto_C2S_Friend_Response_add_friend : ProtoBase
{
    //申请好友的roleId
	public int roleId;
    //(0:return,1:同意,2:拒绝)
	public sbyte op;
    public Proto_C2S_Friend_Response_add_friend()
    {
       m_ModId = 6;
       m_MsgId = 4;
       m_ProtoId = 1540;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    kByte.WriteByte(op);
    }
}
