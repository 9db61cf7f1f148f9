/// <summary>
/// Decodes a short count followed by that many Proto_p_human_obj_view_info entries; each entry
/// parses its own bytes from the shared buffer and is then appended to humanObjView.
/// </summary>
public class Proto_S2C_Scene_Human_viewin : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public System.Collections.Generic.List<Proto_p_human_obj_view_info> humanObjView = new System.Collections.Generic.List<Proto_p_human_obj_view_info>();

    public Proto_S2C_Scene_Human_viewin() {
        m_ModId = 2;
        m_MsgId = 4;
        m_ProtoId = 516;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
        short humanObjViewCnt = 0;
        int i = 0;

            // A count of zero or below runs no iterations; read appends without clearing, so
            // reusing an instance keeps its earlier entries.
            humanObjViewCnt = kByte.ReadShort();
            i = 0;
            for(;i<humanObjViewCnt;i++){
                Proto_p_human_obj_view_info human_ObjView = new Proto_p_human_obj_view_info();
                human_ObjView.read(kByte);
                humanObjView.Add(human_ObjView);
            }
    }
}
