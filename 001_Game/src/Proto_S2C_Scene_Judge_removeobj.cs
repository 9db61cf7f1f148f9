/// <summary>
/// Decodes a message whose only payload is an int index read after the ProtoBase header; the
/// Obj_die message reads its index as a short.
/// </summary>
public class Proto_S2C_Scene_Judge_removeobj : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int index;
    public Proto_S2C_Scene_Judge_removeobj() {
        m_ModId = 2;
        m_MsgId = 77;
        m_ProtoId = 589;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            index = kByte.ReadInt();
    }
}
