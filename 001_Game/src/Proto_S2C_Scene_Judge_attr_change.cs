/// <summary>
/// Decodes five independent lists, gid, diffHP, itype, attrId and attrVal, each preceded by its own
/// short count and read one after another. The counts are separate on the wire and the code does
/// not compare them, so code that pairs entries by index, such as gid[i] with attrVal[i], has to
/// check the Count of each list first.
/// </summary>
public class Proto_S2C_Scene_Judge_attr_change : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public System.Collections.Generic.List<int> gid = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int> diffHP = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<short> itype = new System.Collections.Generic.List<short>();
    public System.Collections.Generic.List<sbyte> attrId = new System.Collections.Generic.List<sbyte>();
    public System.Collections.Generic.List<float> attrVal = new System.Collections.Generic.List<float>();

    public Proto_S2C_Scene_Judge_attr_change() {
        m_ModId = 2;
        m_MsgId = 56;
        m_ProtoId = 568;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
        short gidCnt = 0;
        int i = 0;
        short diffHPCnt = 0;
        int j = 0;
        short itypeCnt = 0;
        int k = 0;
        short attrIdCnt = 0;
        int l = 0;
        short attrValCnt = 0;
        int m = 0;

            // With gidCnt 2 the loop reads two ints, and the next short is then taken as
            // diffHPCnt.
            gidCnt = kByte.ReadShort();
            i = 0;
            for(;i<gidCnt;i++){
                gid.Add(kByte.ReadInt());
            }
            diffHPCnt = kByte.ReadShort();
            j = 0;
            for(;j<diffHPCnt;j++){
                diffHP.Add(kByte.ReadInt());
            }
            itypeCnt = kByte.ReadShort();
            k = 0;
            for(;k<itypeCnt;k++){
                itype.Add(kByte.ReadShort());
            }
            attrIdCnt = kByte.ReadShort();
            l = 0;
            for(;l<attrIdCnt;l++){
                // ReadByte yields an sbyte here, so attrId values range from -128 to 127.
                attrId.Add(kByte.ReadByte());
            }
            attrValCnt = kByte.ReadShort();
            m = 0;
            for(;m<attrValCnt;m++){
                attrVal.Add(kByte.ReadFloat());
            }
    }
}
