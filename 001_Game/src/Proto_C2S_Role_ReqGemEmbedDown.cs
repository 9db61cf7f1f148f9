/*
 * Outgoing request whose write emits the base data, then roleId, pos and embedPos in that fixed
 * order.
 */
using Engine;

//向中心请求镶嵌宝石下石
public class Proto_C2S_Role_ReqGemEmbedDown : ProtoBase
{

    public int roleId;
    public short pos;
    public sbyte embedPos;

    public Proto_C2S_Role_ReqGemEmbedDown()
    {
        m_ModId = 5;
        m_MsgId = 9;
        // Equals m_ModId * 256 + m_MsgId, here 5 * 256 + 9.
        m_ProtoId = 1289;
    }
    public override void write(ByteArray kByte)
    {
        base.write(kByte);
		kByte.WriteInt(roleId);
		kByte.WriteShort(pos);
		kByte.WriteByte(embedPos);
    }
}
