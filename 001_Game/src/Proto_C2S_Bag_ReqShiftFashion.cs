/*
 * Builds the module 4, message 38 request, which appends itemId as an int after the base output;
 * its id 1062 is 4 * 256 + 38.
 */
using Engine;
using Engine.Utility;

/// <summary>
///选择时装
/// </summary>
public class Proto_C2S_Bag_ReqShiftFashion : ProtoBase
{
    //时装编号
	public int itemId;
    public Proto_C2S_Bag_ReqShiftFashion()
    {
       m_ModId = 4;
       m_MsgId = 38;
       m_ProtoId = 1062;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(itemId);
    }
}
