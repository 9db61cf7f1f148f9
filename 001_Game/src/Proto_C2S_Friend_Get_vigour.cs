/*
 * Builds the module 6, message 9 request, which writes roleId as an int after the base output; its
 * id 1545 is 6 * 256 + 9.
 */
using Engine;
using Engine.Utility;

/// <summary>
///收取感情值
/// </summary>
public class Proto_C2S_Friend_Get_vigour : ProtoBase
{
    //目标role_id，字好友时改role_id为0
	public int roleId;
    public Proto_C2S_Friend_Get_vigour()
    {
       m_ModId = 6;
       m_MsgId = 9;
       m_ProtoId = 1545;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    }
}
