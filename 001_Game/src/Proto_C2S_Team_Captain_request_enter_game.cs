/*
 * Outgoing request with no payload of its own; write sends only what the base class writes.
 */
using Engine;

//C2S_组队_队长请求进入副本场景，S2C_组队,S2C_组队_队长请求进入副本场景回应,C2S_组队_队员进入游戏的回应
public class Proto_C2S_Team_Captain_request_enter_game : ProtoBase
{


    public Proto_C2S_Team_Captain_request_enter_game()
    {
        m_ModId = 14;
        m_MsgId = 17;
        // 14 * 256 + 17 = 3601.
        m_ProtoId = 3601;
    }
    public override void write(ByteArray kByte)
    {
        base.write(kByte);
    }
}
