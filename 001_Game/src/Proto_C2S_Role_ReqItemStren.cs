/*
 * Outgoing request whose write emits the base data, then roleId and pos.
 */
using Engine;

//向中心请求装备强化
public class Proto_C2S_Role_ReqItemStren : ProtoBase
{

    public int roleId;
    public short pos;

    public Proto_C2S_Role_ReqItemStren()
    {
        m_ModId = 5;
        m_MsgId = 6;
        // 5 * 256 + 6 = 1286, matching m_ModId and m_MsgId.
        m_ProtoId = 1286;
    }
    public override void write(ByteArray kByte)
    {
        base.write(kByte);
		kByte.WriteInt(roleId);
		kByte.WriteShort(pos);
    }
}
