/*
 * Builds the module 4, message 34 request, which appends protoId as an int after the base output;
 * its id 1058 is 4 * 256 + 34.
 */
using Engine;
using Engine.Utility;

/// <summary>
///装备进阶
/// </summary>
public class Proto_C2S_Bag_ReqEquipCombine : ProtoBase
{
    //物品编号
	public int protoId;
    public Proto_C2S_Bag_ReqEquipCombine()
    {
       m_ModId = 4;
       m_MsgId = 34;
       m_ProtoId = 1058;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(protoId);
    }
}
