/// <summary>
/// Decodes a buff-on message: three ints, casterId, victimId and buffId, then a float t and a
/// string paramStr.
/// </summary>
public class Proto_S2C_Scene_Player_buff_on : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int casterId;
    public int victimId;
    public int buffId;
    public float t;
    public string paramStr;
    public Proto_S2C_Scene_Player_buff_on() {
        m_ModId = 2;
        m_MsgId = 46;
        m_ProtoId = 558;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            casterId = kByte.ReadInt();
            victimId = kByte.ReadInt();
            buffId = kByte.ReadInt();
            t = kByte.ReadFloat();
            // The string is read last, so however ByteArray.ReadString handles its length, the
            // fields before it are already set.
            paramStr = kByte.ReadString();
    }
}
