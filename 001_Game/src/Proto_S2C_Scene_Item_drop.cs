/// <summary>
/// Decodes a list of Proto_p_drop_info entries and a position; on the wire the list comes first,
/// before the three floats that are declared above it.
/// </summary>
public class Proto_S2C_Scene_Item_drop : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public float posX;
    public float posY;
    public float posZ;
    public System.Collections.Generic.List<Proto_p_drop_info> drops = new System.Collections.Generic.List<Proto_p_drop_info>();

    public Proto_S2C_Scene_Item_drop() {
        m_ModId = 2;
        m_MsgId = 10;
        m_ProtoId = 522;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
        short dropsCnt = 0;
        int i = 0;

            // Each drop parses its own bytes from the buffer, so posX is read only after the last
            // drop has consumed its share.
            dropsCnt = kByte.ReadShort();
            i = 0;
            for(;i<dropsCnt;i++){
                Proto_p_drop_info drop = new Proto_p_drop_info();
                drop.read(kByte);
                drops.Add(drop);
            }
            posX = kByte.ReadFloat();
            posY = kByte.ReadFloat();
            posZ = kByte.ReadFloat();
    }
}
