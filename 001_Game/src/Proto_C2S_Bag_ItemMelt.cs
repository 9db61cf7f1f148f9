/*
 * Builds the module 4, message 15 request: the base output, then pos as a short, then roleId as an
 * int. Its id 1039 is 4 * 256 + 15.
 */
using Engine;
using Engine.Utility;

/// <summary>
///物品熔解
/// </summary>
public class Proto_C2S_Bag_ItemMelt : ProtoBase
{
    //物品位置
	public short pos;
    //role_id
	public int roleId;
    public Proto_C2S_Bag_ItemMelt()
    {
       m_ModId = 4;
       m_MsgId = 15;
       m_ProtoId = 1039;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteShort(pos);
    kByte.WriteInt(roleId);
    }
}
