/*
 * Builds the module 4, message 30 request: roleId as an int, pos as a short, embedPos as a byte,
 * then gemPos as a short. Its id 1054 is 4 * 256 + 30.
 */
using Engine;
using Engine.Utility;

/// <summary>
///宝石镶嵌
/// </summary>
public class Proto_C2S_Bag_ReqGemEmbedUp : ProtoBase
{
    //role_id
	public int roleId;
    //物品位置
	public short pos;
    //宝石镶嵌位置
	public sbyte embedPos;
    //回复宝石位置
	public short gemPos;
    public Proto_C2S_Bag_ReqGemEmbedUp()
    {
       m_ModId = 4;
       m_MsgId = 30;
       m_ProtoId = 1054;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    kByte.WriteShort(pos);
    kByte.WriteByte(embedPos);
    kByte.WriteShort(gemPos);
    }
}
