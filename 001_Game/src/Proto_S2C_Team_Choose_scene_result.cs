/*
 * Incoming reply whose read takes the base data and then a single type value.
 */
using System.Reflection;
using Engine;

//S2C_组队_选择场景的结果回应，S2C_组队_队长请求进入副本场景回应 //成功表示全员允许开始场景
public class Proto_S2C_Team_Choose_scene_result : ProtoBase
{
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

    public sbyte type;

    public Proto_S2C_Team_Choose_scene_result()
    {
        m_ModId = 14;
        m_MsgId = 16;
        // Equals m_ModId * 256 + m_MsgId: 14 * 256 + 16 = 3600.
        m_ProtoId = 3600;
    }
    public override void read(ByteArray kByte)
    {
        base.read(kByte);
		type = kByte.ReadByte();
    }
}
