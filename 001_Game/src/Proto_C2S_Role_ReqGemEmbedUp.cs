/*
 * Outgoing request whose write emits the base data, then roleId, pos, embedPos and gemPos, an
 * order the receiver must read identically.
 */
using Engine;

//向中心请求镶嵌宝石上石
public class Proto_C2S_Role_ReqGemEmbedUp : ProtoBase
{

    public int roleId;
    public short pos;
    public sbyte embedPos;
    public short gemPos;

    public Proto_C2S_Role_ReqGemEmbedUp()
    {
        m_ModId = 5;
        m_MsgId = 8;
        // Equals m_ModId * 256 + m_MsgId, here 1280 + 8.
        m_ProtoId = 1288;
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
