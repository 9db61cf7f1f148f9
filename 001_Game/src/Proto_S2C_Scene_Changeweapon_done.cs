/// <summary>
/// Decodes a message laid out like the begin message: ProtoBase.read runs first, then one int fills
/// gid.
/// </summary>
public class Proto_S2C_Scene_Changeweapon_done : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int gid;
    public Proto_S2C_Scene_Changeweapon_done() {
        m_ModId = 2;
        m_MsgId = 64;
        m_ProtoId = 576;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            gid = kByte.ReadInt();
    }
}
