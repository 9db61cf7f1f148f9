/*
 * Builds the module 4, message 32 request: roleId as an int, pos as a short, then embedPos as a
 * single byte, all after the base output. Its id 1056 is 4 * 256 + 32.
 */
using Engine;
using Engine.Utility;

/// <summary>
///宝石拆除
/// </summary>
public class Proto_C2S_Bag_ReqGemEmbedDown : ProtoBase
{
    //role_id
	public int roleId;
    //物品位置
	public short pos;
    //宝石镶嵌位置
	public sbyte embedPos;
    public Proto_C2S_Bag_ReqGemEmbedDown()
    {
       m_ModId = 4;
       m_MsgId = 32;
       m_ProtoId = 1056;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    kByte.WriteShort(pos);
    kByte.WriteByte(embedPos);
    }
}
