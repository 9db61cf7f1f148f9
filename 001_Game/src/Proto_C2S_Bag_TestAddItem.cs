/*
 * Builds the module 4, message 111 request, which writes protoId as an int and then num as a
 * short; its id 1135 is 4 * 256 + 111.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求测试奖励
/// </summary>
public class Proto_C2S_Bag_TestAddItem : ProtoBase
{
    //物品编号
	public int protoId;
    //数量
	public short num;
    public Proto_C2S_Bag_TestAddItem()
    {
       m_ModId = 4;
       m_MsgId = 111;
       m_ProtoId = 1135;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(protoId);
    kByte.WriteShort(num);
    }
}
