/*
 * Builds the module 23, message 11 request, which writes roleId as an int after the base output;
 * its id 5899 is 23 * 256 + 11, following the same rule as its siblings.
 */
using Engine;
using Engine.Utility;

/// <summary>
///挑战玩家信息
/// </summary>
public class Proto_C2S_Arena_ReqRoleInfo : ProtoBase
{
    //目标
	public int roleId;
    public Proto_C2S_Arena_ReqRoleInfo()
    {
       m_ModId = 23;
       m_MsgId = 11;
       m_ProtoId = 5899;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    }
}
