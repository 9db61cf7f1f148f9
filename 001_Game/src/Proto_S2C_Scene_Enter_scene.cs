/// <summary>
/// Decodes a scene entry message: a short sceneProto, a three-float position, then three signed
/// bytes, all read in the order the fields are declared.
/// </summary>
public class Proto_S2C_Scene_Enter_scene : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public short sceneProto;
    public float posX;
    public float posY;
    public float posZ;
    public sbyte force;
    public sbyte judger;
    public sbyte sync;
    public Proto_S2C_Scene_Enter_scene() {
        m_ModId = 2;
        m_MsgId = 9;
        // As in each of these messages, m_ProtoId equals m_ModId * 256 + m_MsgId, here 2 * 256 + 9
        // = 521.
        m_ProtoId = 521;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            sceneProto = kByte.ReadShort();
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
            force = kByte.ReadByte();
            judger = kByte.ReadByte();
            sync = kByte.ReadByte();
    }
}
