/// <summary>
/// Decodes an int roleId followed by a Proto_p_carrier_info whose own read consumes the rest of its
/// fields.
/// </summary>
public class Proto_S2C_Scene_On_carrier : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public Proto_p_carrier_info carrierInfo = new Proto_p_carrier_info();
    public Proto_S2C_Scene_On_carrier() {
        m_ModId = 2;
        m_MsgId = 84;
        m_ProtoId = 596;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
            roleId = kByte.ReadInt();
            // carrierInfo is created along with the message, so read fills that instance in place
            // instead of allocating one.
            carrierInfo.read(kByte);
    }
}
