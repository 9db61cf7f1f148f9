/*
 * Builds the module 4, message 11 request, which writes protoId as an int and then num as a short
 * after the base output. Its id 1035 is 4 * 256 + 11.
 */
using Engine;
using Engine.Utility;

/// <summary>
///合成请求
/// </summary>
public class Proto_C2S_Bag_ReqCombine : ProtoBase
{
    //合成物品编号
	public int protoId;
    //合成物品数量
	public short num;
    public Proto_C2S_Bag_ReqCombine()
    {
       m_ModId = 4;
       m_MsgId = 11;
       m_ProtoId = 1035;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(protoId);
    kByte.WriteShort(num);
    }
}
