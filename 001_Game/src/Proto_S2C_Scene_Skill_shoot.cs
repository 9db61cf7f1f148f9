/// <summary>
/// Decodes a skill shot: the Skill_move layout up to the direction, then a position instead of an
/// end point, followed by targetId, tick and a float range.
/// </summary>
public class Proto_S2C_Scene_Skill_shoot : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int gid;
    public int skillId;
    public sbyte skillLv;
    public int groupId;
    public sbyte camp;
    public float dircX;
    public float dircY;
    public float dircZ;
    public float posX;
    public float posY;
    public float posZ;
    public int targetId;
    public int tick;
    public float range;
    public Proto_S2C_Scene_Skill_shoot() {
        m_ModId = 2;
        m_MsgId = 39;
        m_ProtoId = 551;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            gid = kByte.ReadInt();
            skillId = kByte.ReadInt();
            skillLv = kByte.ReadByte();
            groupId = kByte.ReadInt();
            camp = kByte.ReadByte();
            dircX = kByte.ReadFloat();
            dircY = kByte.ReadFloat();
            dircZ = kByte.ReadFloat();
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
            // targetId and tick are both ints read back to back, so swapping these two lines would
            // exchange their values without any error.
            targetId = kByte.ReadInt();
            tick = kByte.ReadInt();
            // range is the final float and the only field past tick.
            range = kByte.ReadFloat();
    }
}
