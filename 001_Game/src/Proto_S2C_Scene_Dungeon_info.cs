/// <summary>
/// Decodes a message holding a short sceneProto and then two signed bytes, relive and isSingle,
/// read after the ProtoBase header in declaration order.
/// </summary>
public class Proto_S2C_Scene_Dungeon_info : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public short sceneProto;
    public sbyte relive;
    public sbyte isSingle;
    public Proto_S2C_Scene_Dungeon_info() {
        m_ModId = 2;
        m_MsgId = 21;
        m_ProtoId = 533;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            sceneProto = kByte.ReadShort();
            relive = kByte.ReadByte();
            isSingle = kByte.ReadByte();
    }
}
