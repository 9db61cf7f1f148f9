/// <summary>
/// Decodes a message carrying one int, roleId, after the ProtoBase header and nothing more.
/// </summary>
public class Proto_S2C_Scene_Judger_change : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public Proto_S2C_Scene_Judger_change() {
        m_ModId = 2;
        m_MsgId = 28;
        m_ProtoId = 540;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
    }
}
