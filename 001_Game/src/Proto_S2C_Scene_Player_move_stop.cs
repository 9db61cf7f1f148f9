/// <summary>
/// Decodes a stop update in declaration order: roleId, a three-float position and an int tick,
/// which is the move message's layout without the two direction floats.
/// </summary>
public class Proto_S2C_Scene_Player_move_stop : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public float posX;
    public float posY;
    public float posZ;
    public int tick;
    public Proto_S2C_Scene_Player_move_stop() {
        m_ModId = 2;
        m_MsgId = 25;
        m_ProtoId = 537;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
            tick = kByte.ReadInt();
    }
}
