/*
 * Outgoing request whose write emits the base data, then type.
 */
using Engine;

//查询队伍列表请求 S2C_组队_模糊查询回应 //C2S_组队_正式查询,S2C_组队_正式查询回应
public class Proto_C2S_Team_Get_list : ProtoBase
{

    public int type;

    public Proto_C2S_Team_Get_list()
    {
        m_ModId = 14;
        m_MsgId = 2;
        // 14 * 256 + 2 = 3586.
        m_ProtoId = 3586;
    }
    public override void write(ByteArray kByte)
    {
        base.write(kByte);
		kByte.WriteInt(type);
    }
}
