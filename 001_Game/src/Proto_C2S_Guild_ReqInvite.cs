/*
 * Builds the module 12, message 39 request, which writes role_id as an int after the base output;
 * its id 3111 is 12 * 256 + 39.
 */
using Engine;
using Engine.Utility;

/// <summary>
///邀请加入帮会
/// </summary>
public class Proto_C2S_Guild_ReqInvite : ProtoBase
{
    //角色编号
	public int role_id;
    public Proto_C2S_Guild_ReqInvite()
    {
       m_ModId = 12;
       m_MsgId = 39;
       m_ProtoId = 3111;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(role_id);
    }
}
