/*
 * Incoming notice whose read takes the base data and then the sceneProto short.
 */
using System.Reflection;
using Engine;

//队长通知队员进入游戏 S2C_组队_队长请求进入副本场景回应
public class Proto_S2C_Team_Notice_member_enter_game : ProtoBase
{
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

    public short sceneProto;

    public Proto_S2C_Team_Notice_member_enter_game()
    {
        m_ModId = 14;
        m_MsgId = 18;
        // Equals m_ModId * 256 + m_MsgId: 14 * 256 + 18 = 3602.
        m_ProtoId = 3602;
    }
    public override void read(ByteArray kByte)
    {
        base.read(kByte);
		sceneProto = kByte.ReadShort();
    }
}
