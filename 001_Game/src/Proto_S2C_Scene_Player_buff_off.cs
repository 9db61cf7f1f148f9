/// <summary>
/// Decodes two ints, roleId then buffId, after the ProtoBase header; the order of the two reads
/// fixes which value lands in which field.
/// </summary>
public class Proto_S2C_Scene_Player_buff_off : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public int buffId;
    public Proto_S2C_Scene_Player_buff_off() {
        m_ModId = 2;
        m_MsgId = 48;
        m_ProtoId = 560;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            buffId = kByte.ReadInt();
    }
}
