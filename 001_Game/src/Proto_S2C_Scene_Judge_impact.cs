/*
 * Incoming message whose read takes the base data, then gid, diffHP and itype, the same field
 * order the outgoing scene request writes.
 */
using System.Reflection;
using Engine;

//同步场景服概率检定
public class Proto_S2C_Scene_Judge_impact : ProtoBase
{
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

    public int gid;
    public int diffHP;
    public short itype;

    public Proto_S2C_Scene_Judge_impact()
    {
        m_ModId = 2;
        m_MsgId = 58;
        // 2 * 256 + 58 = 570, one past the request's 569.
        m_ProtoId = 570;
    }
    public override void read(ByteArray kByte)
    {
        base.read(kByte);
		gid = kByte.ReadInt();
		diffHP = kByte.ReadInt();
		itype = kByte.ReadShort();
    }
}
