/// <summary>
/// Decodes a message whose single field, a short objTag, follows the ProtoBase header; nothing else
/// is read.
/// </summary>
public class Proto_S2C_Scene_Item_pick : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public short objTag;
    public Proto_S2C_Scene_Item_pick() {
        m_ModId = 2;
        m_MsgId = 11;
        m_ProtoId = 523;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            objTag = kByte.ReadShort();
    }
}
