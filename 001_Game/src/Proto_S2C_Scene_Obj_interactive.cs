/// <summary>
/// Decodes two ints, roleId then gid, after the ProtoBase header; swapping the two reads would
/// silently exchange their values.
/// </summary>
public class Proto_S2C_Scene_Obj_interactive : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public int gid;
    public Proto_S2C_Scene_Obj_interactive() {
        m_ModId = 2;
        m_MsgId = 68;
        m_ProtoId = 580;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            gid = kByte.ReadInt();
    }
}
