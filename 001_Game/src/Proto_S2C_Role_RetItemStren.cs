/*
 * Incoming reply parsed by read: the base data first, then ret, roleId, pos and slv in that order.
 */
using System.Reflection;
using Engine;

//向中心返回装备强化
public class Proto_S2C_Role_RetItemStren : ProtoBase
{
    /// <summary>
    /// Evaluated in the static initializer, so it yields this class's full type name without
    /// hard-coding it.
    /// </summary>
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

    public sbyte ret;
    public int roleId;
    public short pos;
    public short slv;

    public Proto_S2C_Role_RetItemStren()
    {
        m_ModId = 5;
        m_MsgId = 7;
        m_ProtoId = 1287;
    }
    public override void read(ByteArray kByte)
    {
        base.read(kByte);
		ret = kByte.ReadByte();
		roleId = kByte.ReadInt();
		pos = kByte.ReadShort();
		slv = kByte.ReadShort();
    }
}
