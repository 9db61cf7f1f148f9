/*
 * Outgoing request whose write emits the base data, then gid, diffHP and itype in that order.
 */
using Engine;

//向场景服请求概率检定
public class Proto_C2S_Scene_Judge_impact : ProtoBase
{

    public int gid;
    public int diffHP;
    public short itype;

    public Proto_C2S_Scene_Judge_impact()
    {
        m_ModId = 2;
        m_MsgId = 57;
        // Equals m_ModId * 256 + m_MsgId: 2 * 256 + 57 = 569.
        m_ProtoId = 569;
    }
    public override void write(ByteArray kByte)
    {
        base.write(kByte);
		kByte.WriteInt(gid);
		kByte.WriteInt(diffHP);
		kByte.WriteShort(itype);
    }
}
