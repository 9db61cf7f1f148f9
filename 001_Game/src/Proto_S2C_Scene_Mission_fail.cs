/// <summary>
/// Decodes a message holding only a short sceneProto, read right after the ProtoBase header.
/// </summary>
public class Proto_S2C_Scene_Mission_fail : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public short sceneProto;
    public Proto_S2C_Scene_Mission_fail() {
        m_ModId = 2;
        m_MsgId = 16;
        m_ProtoId = 528;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            sceneProto = kByte.ReadShort();
    }
}
