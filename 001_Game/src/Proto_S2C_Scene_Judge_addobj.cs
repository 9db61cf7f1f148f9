/// <summary>
/// Decodes an object-add message of eleven scalars, ints and floats read strictly in declaration
/// order, so gid comes first and face last.
/// </summary>
public class Proto_S2C_Scene_Judge_addobj : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int gid;
    public int otype;
    public int protoid;
    public float posx;
    public float posy;
    public float posz;
    public int forceId;
    public int groupId;
    public int intype;
    public int index;
    public float face;
    public Proto_S2C_Scene_Judge_addobj() {
        m_ModId = 2;
        m_MsgId = 60;
        m_ProtoId = 572;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            // The read order is the byte layout; moving or dropping any line shifts every later
            // field onto the wrong bytes.
            gid = kByte.ReadInt();
            otype = kByte.ReadInt();
            protoid = kByte.ReadInt();
            posx = kByte.ReadFloat();
            posy = kByte.ReadFloat();
            posz = kByte.ReadFloat();
            forceId = kByte.ReadInt();
            groupId = kByte.ReadInt();
            intype = kByte.ReadInt();
            index = kByte.ReadInt();
            face = kByte.ReadFloat();
    }
}
