/*
 * Builds the module 4, message 28 request. It writes roleId as an int before pos as a short, after
 * the base output. Its id 1052 is 4 * 256 + 28.
 */
using Engine;
using Engine.Utility;

/// <summary>
///进行强化请求
/// </summary>
public class Proto_C2S_Bag_ReqItemStren : ProtoBase
{
    //role_id
	public int roleId;
    //物品位置
	public short pos;
    public Proto_C2S_Bag_ReqItemStren()
    {
       m_ModId = 4;
       m_MsgId = 28;
       m_ProtoId = 1052;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    kByte.WriteShort(pos);
    }
}
