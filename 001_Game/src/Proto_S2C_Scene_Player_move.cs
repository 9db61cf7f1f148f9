/// <summary>
/// Decodes a movement update: roleId, a two-float direction in X and Z, a three-float position and
/// an int tick, in declaration order.
/// </summary>
public class Proto_S2C_Scene_Player_move : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public float moveDircX;
    public float moveDircZ;
    public float posX;
    public float posY;
    public float posZ;
    public int tick;
    public Proto_S2C_Scene_Player_move() {
        m_ModId = 2;
        m_MsgId = 23;
        m_ProtoId = 535;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            moveDircX = kByte.ReadFloat();
            moveDircZ = kByte.ReadFloat();
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
            // tick is the final int; no Y direction is sent, unlike the skill messages that read
            // dircY.
            tick = kByte.ReadInt();
    }
}
