/*
 * Builds the module 4, message 14 request: pos is written as a short, then roleId as an int, after
 * the base output. Its id 1038 is 4 * 256 + 14.
 */
using Engine;
using Engine.Utility;

/// <summary>
///进行升星请求
/// </summary>
public class Proto_C2S_Bag_ItemStar : ProtoBase
{
    //物品位置(主材料物品)
	public short pos;
    //roleId
	public int roleId;
    public Proto_C2S_Bag_ItemStar()
    {
       m_ModId = 4;
       m_MsgId = 14;
       m_ProtoId = 1038;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteShort(pos);
    kByte.WriteInt(roleId);
    }
}
