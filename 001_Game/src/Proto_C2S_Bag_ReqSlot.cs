/*
 * Builds the module 4, message 21 request: the base output, then roleId as an int, pos as a short,
 * and embedPos as one byte. Its id 1045 is 4 * 256 + 21.
 */
using Engine;
using Engine.Utility;

/// <summary>
///装备开孔
/// </summary>
public class Proto_C2S_Bag_ReqSlot : ProtoBase
{
    //role_id
	public int roleId;
    //物品位置
	public short pos;
    //指定槽位
	public sbyte embedPos;
    public Proto_C2S_Bag_ReqSlot()
    {
       m_ModId = 4;
       m_MsgId = 21;
       m_ProtoId = 1045;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    kByte.WriteShort(pos);
    kByte.WriteByte(embedPos);
    }
}
