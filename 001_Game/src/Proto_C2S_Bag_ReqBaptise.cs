/*
 * Builds the module 4, message 26 request. Unlike the equip requests, it writes roleId as an int
 * before pos as a short. Its id 1050 is 4 * 256 + 26.
 */
using Engine;
using Engine.Utility;

/// <summary>
///洗练
/// </summary>
public class Proto_C2S_Bag_ReqBaptise : ProtoBase
{
    //role_id
	public int roleId;
    //物品位置
	public short pos;
    public Proto_C2S_Bag_ReqBaptise()
    {
       m_ModId = 4;
       m_MsgId = 26;
       m_ProtoId = 1050;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    kByte.WriteShort(pos);
    }
}
