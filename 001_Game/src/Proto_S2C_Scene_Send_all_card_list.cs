/// <summary>
/// Decodes a short count followed by that many Proto_p_role_card entries, each reading its own
/// bytes from the shared buffer, into role_card_list.
/// </summary>
public class Proto_S2C_Scene_Send_all_card_list : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public System.Collections.Generic.List<Proto_p_role_card> role_card_list = new System.Collections.Generic.List<Proto_p_role_card>();

    public Proto_S2C_Scene_Send_all_card_list() {
        m_ModId = 2;
        m_MsgId = 31;
        m_ProtoId = 543;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
        short role_card_listCnt = 0;
        int i = 0;

            // With a count of 3 the loop builds three cards in wire order; a zero or negative
            // count leaves the list as it was.
            role_card_listCnt = kByte.ReadShort();
            i = 0;
            for(;i<role_card_listCnt;i++){
                Proto_p_role_card role_card = new Proto_p_role_card();
                role_card.read(kByte);
                role_card_list.Add(role_card);
            }
    }
}
