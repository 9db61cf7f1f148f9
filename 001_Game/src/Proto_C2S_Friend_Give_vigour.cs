/*
 * Builds the module 6, message 10 request, which appends roleId as an int after the base output;
 * its id 1546 is 6 * 256 + 10.
 */
using Engine;
using Engine.Utility;

/// <summary>
///赠送感情值
/// </summary>
public class Proto_C2S_Friend_Give_vigour : ProtoBase
{
    //赠送目标roleId,字好友时改role_id为0
	public int roleId;
    public Proto_C2S_Friend_Give_vigour()
    {
       m_ModId = 6;
       m_MsgId = 10;
       m_ProtoId = 1546;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    }
}
