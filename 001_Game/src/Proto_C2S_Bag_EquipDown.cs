/*
 * Builds the module 4, message 6 request: the base output, then pos as a short, then roleId as an
 * int. Its id 1030 is 4 * 256 + 6.
 */
using Engine;
using Engine.Utility;

/// <summary>
///卸装备请求
/// </summary>
public class Proto_C2S_Bag_EquipDown : ProtoBase
{
    //物品位置
	public short pos;
    //role_id
	public int roleId;
    public Proto_C2S_Bag_EquipDown()
    {
       m_ModId = 4;
       m_MsgId = 6;
       m_ProtoId = 1030;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteShort(pos);
    kByte.WriteInt(roleId);
    }
}
