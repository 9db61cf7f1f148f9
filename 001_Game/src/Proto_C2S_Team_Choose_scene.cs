/*
 * Outgoing request whose write emits the base data followed by sceneProto_id.
 */
using Engine;

//C2S_组队_队长选择进入场景，S2C_组队_选择场景的结果回应,C2S_组队_请求进入副本场景,S2C_组队_队长请求进入副本场景回应,C2S_组队_队员进入游戏的回应
public class Proto_C2S_Team_Choose_scene : ProtoBase
{

    public int sceneProto_id;

    public Proto_C2S_Team_Choose_scene()
    {
        m_ModId = 14;
        m_MsgId = 15;
        // Equals m_ModId * 256 + m_MsgId: 14 * 256 + 15 = 3599.
        m_ProtoId = 3599;
    }
    public override void write(ByteArray kByte)
    {
        base.write(kByte);
		kByte.WriteInt(sceneProto_id);
    }
}
