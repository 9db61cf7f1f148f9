/// <summary>
/// Decodes a relive message: an int roleId followed by three floats, posX, posY and posZ, read in
/// that order after the ProtoBase header.
/// </summary>
public class Proto_S2C_Scene_Player_relive : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public float posX;
    public float posY;
    public float posZ;
    public Proto_S2C_Scene_Player_relive() {
        m_ModId = 2;
        m_MsgId = 30;
        m_ProtoId = 542;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
    }
}
