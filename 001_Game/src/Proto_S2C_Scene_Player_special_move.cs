/// <summary>
/// Decodes a special move: the move message's layout with one signed byte, mtype, inserted after
/// roleId and before the direction floats.
/// </summary>
public class Proto_S2C_Scene_Player_special_move : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public sbyte mtype;
    public float moveDircX;
    public float moveDircZ;
    public float posX;
    public float posY;
    public float posZ;
    public int tick;
    public Proto_S2C_Scene_Player_special_move() {
        m_ModId = 2;
        m_MsgId = 37;
        m_ProtoId = 549;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            // mtype sits between roleId and moveDircX, so a reader that skipped it would start the
            // direction floats at the wrong offset.
            mtype = kByte.ReadByte();
            moveDircX = kByte.ReadFloat();
            moveDircZ = kByte.ReadFloat();
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
            tick = kByte.ReadInt();
    }
}
