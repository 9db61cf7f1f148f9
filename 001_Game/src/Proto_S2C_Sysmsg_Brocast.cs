/*
 * Decodes a server broadcast system message: three short header fields, then a short count
 * followed by that many strings, which are appended to strParam in wire order.
 */
using Engine;
public class Proto_S2C_Sysmsg_Brocast : ProtoBase {
    public short msgType;
    public short msgPos;
    public short msgId;
    public System.Collections.Generic.List<string> strParam = new System.Collections.Generic.List<string>();

	public Proto_S2C_Sysmsg_Brocast(){
		m_ModId = 16;
		m_MsgId = 1;
		// m_ProtoId equals m_ModId × 256 + m_MsgId, here 16 × 256 + 1 = 4097.
		m_ProtoId = 4097;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_strParam = 0;
		int i_strParam = 0;
        msgType = kByte.ReadShort();
        msgPos = kByte.ReadShort();
        msgId = kByte.ReadShort();
        count_strParam = kByte.ReadShort();
        for(i_strParam=0; i_strParam < count_strParam; i_strParam++)
        {
            string tmp = kByte.ReadString();
            strParam.Add(tmp);
        }
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
