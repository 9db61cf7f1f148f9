/// <summary>
/// Decodes a summon message laid out like the Skill_move message without the camp byte: gid,
/// skillId, skillLv, groupId, a direction, an end point and a tick.
/// </summary>
public class Proto_S2C_Scene_Skill_summon : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int gid;
    public int skillId;
    public sbyte skillLv;
    public int groupId;
    public float dircX;
    public float dircY;
    public float dircZ;
    public float endX;
    public float endY;
    public float endZ;
    public int tick;
    public Proto_S2C_Scene_Skill_summon() {
        m_ModId = 2;
        m_MsgId = 70;
        m_ProtoId = 582;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            gid = kByte.ReadInt();
            skillId = kByte.ReadInt();
            skillLv = kByte.ReadByte();
            groupId = kByte.ReadInt();
            // groupId is followed straight by dircX here; reading a camp byte as the Skill_move
            // message does would shift every later float.
            dircX = kByte.ReadFloat();
            dircY = kByte.ReadFloat();
            dircZ = kByte.ReadFloat();
            endX = kByte.ReadFloat();
            endY = kByte.ReadFloat();
            endZ = kByte.ReadFloat();
            tick = kByte.ReadInt();
    }
}
