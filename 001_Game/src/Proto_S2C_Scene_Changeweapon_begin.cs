/// <summary>
/// Decodes a server message whose only field after the ProtoBase header is an int read into gid.
/// </summary>
public class Proto_S2C_Scene_Changeweapon_begin : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int gid;
    public Proto_S2C_Scene_Changeweapon_begin() {
        m_ModId = 2;
        m_MsgId = 62;
        m_ProtoId = 574;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            gid = kByte.ReadInt();
    }
}
