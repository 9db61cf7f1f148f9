/*
 * Incoming message whose read takes the base data, a type value and then a team_id, both read on
 * every call.
 */
using System.Reflection;
using Engine;

//匹配结果长度为 3+0 ，成功则在type添加team_id，失败无team_id S2C_协议_匹配结果 //
public class Proto_S2C_Team_Match_result : ProtoBase
{
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

    public sbyte type;
    public int team_id;

    public Proto_S2C_Team_Match_result()
    {
        m_ModId = 14;
        m_MsgId = 14;
        // 14 * 256 + 14 = 3598.
        m_ProtoId = 3598;
    }
    public override void read(ByteArray kByte)
    {
        base.read(kByte);
		type = kByte.ReadByte();
		team_id = kByte.ReadInt();
    }
}
