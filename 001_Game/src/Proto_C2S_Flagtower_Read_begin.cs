/*
 * Builds the module 17, message 21 request, which writes tower_gid, role_id and begin_servertick
 * as three ints in that order. Its id 4373 is 17 * 256 + 21.
 */
using Engine;
using Engine.Utility;

/// <summary>
///占领开始
/// </summary>
public class Proto_C2S_Flagtower_Read_begin : ProtoBase
{
    //插旗塔id
	public int tower_gid;
    //角色id
	public int role_id;
    //开始时的服务器时间戳(开始通信时对方)
	public int begin_servertick;
    public Proto_C2S_Flagtower_Read_begin()
    {
       m_ModId = 17;
       m_MsgId = 21;
       m_ProtoId = 4373;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(tower_gid);
    kByte.WriteInt(role_id);
    kByte.WriteInt(begin_servertick);
    }
}
