/*
 * Builds the module 4, message 5 request. It writes pos as a short before roleId as an int, after
 * the base output, and its id is 1029 = 4 * 256 + 5.
 */
using Engine;
using Engine.Utility;

/// <summary>
///装备穿上请求
/// </summary>
public class Proto_C2S_Bag_EquipUp : ProtoBase
{
    //物品位置
	public short pos;
    //role_id
	public int roleId;
    public Proto_C2S_Bag_EquipUp()
    {
       m_ModId = 4;
       m_MsgId = 5;
       m_ProtoId = 1029;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteShort(pos);
    kByte.WriteInt(roleId);
    }
}
