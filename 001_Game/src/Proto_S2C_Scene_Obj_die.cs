/// <summary>
/// Decodes an object-death message: int gid, short index, a three-float position and an int killer,
/// read in declaration order.
/// </summary>
public class Proto_S2C_Scene_Obj_die : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int gid;
    public short index;
    public float posX;
    public float posY;
    public float posZ;
    public int killer;
    public Proto_S2C_Scene_Obj_die() {
        m_ModId = 2;
        m_MsgId = 20;
        m_ProtoId = 532;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            gid = kByte.ReadInt();
            // index is read as a short here, while the removeobj message reads its index as an
            // int.
            index = kByte.ReadShort();
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
            killer = kByte.ReadInt();
    }
}
