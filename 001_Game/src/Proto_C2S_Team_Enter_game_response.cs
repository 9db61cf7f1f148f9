/*
 * Outgoing reply whose write emits the base data, then the single type value.
 */
using Engine;

//C2S_组队_队员进入游戏的回应
public class Proto_C2S_Team_Enter_game_response : ProtoBase
{

    public sbyte type;

    public Proto_C2S_Team_Enter_game_response()
    {
        m_ModId = 14;
        m_MsgId = 19;
        // 14 * 256 + 19 = 3603.
        m_ProtoId = 3603;
    }
    public override void write(ByteArray kByte)
    {
        base.write(kByte);
		kByte.WriteByte(type);
    }
}
