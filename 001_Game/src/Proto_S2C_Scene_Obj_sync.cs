/// <summary>
/// Decodes a short count and that many Proto_p_obj_viewin entries, each reading its own fields from
/// the shared buffer and appended to objs in wire order.
/// </summary>
public class Proto_S2C_Scene_Obj_sync : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public System.Collections.Generic.List<Proto_p_obj_viewin> objs = new System.Collections.Generic.List<Proto_p_obj_viewin>();

    public Proto_S2C_Scene_Obj_sync() {
        m_ModId = 2;
        m_MsgId = 80;
        m_ProtoId = 592;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
        short objsCnt = 0;
        int i = 0;

            // A count of zero or below reads nothing more; new entries are added to any the list
            // already holds.
            objsCnt = kByte.ReadShort();
            i = 0;
            for(;i<objsCnt;i++){
                Proto_p_obj_viewin obj = new Proto_p_obj_viewin();
                obj.read(kByte);
                objs.Add(obj);
            }
    }
}
