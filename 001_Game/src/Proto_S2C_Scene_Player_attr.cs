/// <summary>
/// Decodes a roleId and two lists of Proto_attr, attrFixed and attrPercent, each behind its own
/// short count; every entry parses itself from the shared buffer.
/// </summary>
public class Proto_S2C_Scene_Player_attr : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public System.Collections.Generic.List<Proto_attr> attrFixed = new System.Collections.Generic.List<Proto_attr>();
    public System.Collections.Generic.List<Proto_attr> attrPercent = new System.Collections.Generic.List<Proto_attr>();

    public Proto_S2C_Scene_Player_attr() {
        m_ModId = 2;
        m_MsgId = 42;
        m_ProtoId = 554;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
        short attrFixedCnt = 0;
        int i = 0;
        short attrPercentCnt = 0;
        int j = 0;

            // roleId must be read before the first count, since the layout puts it right after the
            // ProtoBase header.
            roleId = kByte.ReadInt();
            attrFixedCnt = kByte.ReadShort();
            i = 0;
            for(;i<attrFixedCnt;i++){
                Proto_attr attr = new Proto_attr();
                attr.read(kByte);
                attrFixed.Add(attr);
            }
            // The second count is read only after every fixed entry has consumed its bytes; with
            // attrFixedCnt 0 it directly follows roleId.
            attrPercentCnt = kByte.ReadShort();
            j = 0;
            for(;j<attrPercentCnt;j++){
                Proto_attr percentAttr = new Proto_attr();
                percentAttr.read(kByte);
                attrPercent.Add(percentAttr);
            }
    }
}
