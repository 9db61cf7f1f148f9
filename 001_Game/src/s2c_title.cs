/*
 * Decodes title-module replies: a change result, a single title update and the full title list.
 * Each read calls base.read and then takes fields in wire order.
 */
using Engine;
public class Proto_S2C_Title_NotifyUpdate : ProtoBase {
    public sbyte op;
    public int equiped_title;
    public Proto_p_title_info title = new Proto_p_title_info();

	public Proto_S2C_Title_NotifyUpdate(){
		m_ModId = 28;
		m_MsgId = 5;
		// 28 × 256 + 5 = 7173.
		m_ProtoId = 7173;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        op = kByte.ReadByte();
        // The nested title is read before equiped_title even though it is declared after it; the
        // wire order is this read order.
        title.read(kByte);
        equiped_title = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Title_RetChange : ProtoBase {
    public sbyte result;
    public int title_id;

	public Proto_S2C_Title_RetChange(){
		m_ModId = 28;
		m_MsgId = 4;
		m_ProtoId = 7172;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        // result is one signed byte, followed by title_id as an int.
        result = kByte.ReadByte();
        title_id = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Title_RetInfo : ProtoBase {
    public System.Collections.Generic.List<Proto_p_title_info> titles = new System.Collections.Generic.List<Proto_p_title_info>();
    public int equiped_title;

	public Proto_S2C_Title_RetInfo(){
		m_ModId = 28;
		m_MsgId = 2;
		m_ProtoId = 7170;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_titles = 0;
		int i_titles = 0;
        count_titles = kByte.ReadShort();
        for(i_titles=0; i_titles < count_titles; i_titles++)
        {
            Proto_p_title_info tmp = new Proto_p_title_info();
            tmp.read(kByte);
            titles.Add(tmp);
        }
        // equiped_title follows the whole titles list, so it is read only after all counted
        // entries are consumed.
        equiped_title = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
