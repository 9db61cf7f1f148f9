/// <summary>
/// Decodes two ints, roleId and countdown, after the ProtoBase header; no unit for countdown is
/// given here.
/// </summary>
public class Proto_S2C_Scene_Relive_countdown : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public int countdown;
    public Proto_S2C_Scene_Relive_countdown() {
        m_ModId = 2;
        m_MsgId = 85;
        m_ProtoId = 597;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            countdown = kByte.ReadInt();
    }
}
