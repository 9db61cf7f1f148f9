/// <summary>
/// Decodes a skill-use message: gid, skillId, two signed bytes skillLv and camp, then a position, a
/// direction, a two-float forward vector in X and Z, an end point, and finally three ints, tick,
/// targetId and comboId.
/// </summary>
public class Proto_S2C_Scene_Skill_use : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int gid;
    public int skillId;
    public sbyte skillLv;
    public sbyte camp;
    public float posX;
    public float posY;
    public float posZ;
    public float dircX;
    public float dircY;
    public float dircZ;
    public float forwardX;
    public float forwardZ;
    public float endX;
    public float endY;
    public float endZ;
    public int tick;
    public int targetId;
    public int comboId;
    public Proto_S2C_Scene_Skill_use() {
        m_ModId = 2;
        m_MsgId = 41;
        m_ProtoId = 553;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            gid = kByte.ReadInt();
            skillId = kByte.ReadInt();
            skillLv = kByte.ReadByte();
            camp = kByte.ReadByte();
            // Both signed bytes come before any float here, unlike the Skill_move message, where
            // groupId sits between them.
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
            dircX = kByte.ReadFloat();
            dircY = kByte.ReadFloat();
            dircZ = kByte.ReadFloat();
            // forward has only X and Z components, while pos, dirc and end each read three floats.
            forwardX = kByte.ReadFloat();
            forwardZ = kByte.ReadFloat();
            endX = kByte.ReadFloat();
            endY = kByte.ReadFloat();
            endZ = kByte.ReadFloat();
            tick = kByte.ReadInt();
            targetId = kByte.ReadInt();
            comboId = kByte.ReadInt();
    }
}
