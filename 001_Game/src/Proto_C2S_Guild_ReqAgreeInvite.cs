/*
 * Builds the module 12, message 40 request, which appends role_id as an int after the base output;
 * its id 3112 is 12 * 256 + 40.
 */
using Engine;
using Engine.Utility;

/// <summary>
///同意被邀请加入帮会
/// </summary>
public class Proto_C2S_Guild_ReqAgreeInvite : ProtoBase
{
    //角色编号
	public int role_id;
    public Proto_C2S_Guild_ReqAgreeInvite()
    {
       m_ModId = 12;
       m_MsgId = 40;
       m_ProtoId = 3112;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(role_id);
    }
}
