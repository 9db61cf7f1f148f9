/// <summary>
/// Decodes an int roleId and a signed byte isAuto, in that order, after the ProtoBase header.
/// </summary>
public class Proto_S2C_Scene_Player_autofight : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public sbyte isAuto;
    public Proto_S2C_Scene_Player_autofight() {
        m_ModId = 2;
        m_MsgId = 75;
        m_ProtoId = 587;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            isAuto = kByte.ReadByte();
    }
}
