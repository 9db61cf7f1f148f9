/*
 * Decodes scene-module server messages. Each class reads its fields from one ByteArray in a fixed
 * order that must match the sender byte for byte. Every read calls base.read first, then reads
 * scalars, nested records or count-prefixed lists. A list's count is a short, so a zero or
 * negative count leaves the list empty. Lists are never cleared, so reading twice into one
 * instance appends to the entries already there.
 */
using Engine;
public class Proto_S2C_Scene_Sync_city : ProtoBase {
    public int roleId;
    public short sceneProto;
    public float endX;
    public float endY;
    public float endZ;

	public Proto_S2C_Scene_Sync_city(){
		m_ModId = 2;
		m_MsgId = 6;
		// In every constructor here, m_ProtoId matches m_ModId × 256 + m_MsgId, e.g. 2 × 256 + 6 =
		// 518.
		m_ProtoId = 518;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        roleId = kByte.ReadInt();
        sceneProto = kByte.ReadShort();
        // Three floats follow the short sceneProto, in x, y, z order.
        endX = kByte.ReadFloat();
        endY = kByte.ReadFloat();
        endZ = kByte.ReadFloat();
    }

    /// <summary>
    /// GetCurrentMethod inside a static field initializer returns the type's static constructor, so
    /// DeclaringType is this class and FULL_NAME holds its full name, "Proto_S2C_Scene_Sync_city".
    /// </summary>
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Scene_Sync_status : ProtoBase {
    public int autoIncID;
    public System.Collections.Generic.List<Proto_p_player> roleStatus = new System.Collections.Generic.List<Proto_p_player>();

	public Proto_S2C_Scene_Sync_status(){
		m_ModId = 2;
		m_MsgId = 101;
		m_ProtoId = 613;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_roleStatus = 0;
		int i_roleStatus = 0;
        autoIncID = kByte.ReadInt();
        // The short count fixes how many player records follow, and each Proto_p_player consumes
        // its own bytes from the same buffer before the next one starts.
        count_roleStatus = kByte.ReadShort();
        for(i_roleStatus=0; i_roleStatus < count_roleStatus; i_roleStatus++)
        {
            // A fresh instance is created per entry, so list items never share state.
            Proto_p_player tmp = new Proto_p_player();
            tmp.read(kByte);
            roleStatus.Add(tmp);
        }
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Scene_Tick_check : ProtoBase {
    public int csend;
    public int ssend;

	public Proto_S2C_Scene_Tick_check(){
		m_ModId = 2;
		m_MsgId = 27;
		m_ProtoId = 539;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        csend = kByte.ReadInt();
        ssend = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Scene_Tick_check_cmd : ProtoBase {
    public int ssend;

	public Proto_S2C_Scene_Tick_check_cmd(){
		m_ModId = 2;
		m_MsgId = 34;
		m_ProtoId = 546;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        ssend = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Scene_Trigger_sync : ProtoBase {
    public System.Collections.Generic.List<int> idlist = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<string> conditionlist = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<string> actionlist = new System.Collections.Generic.List<string>();

	public Proto_S2C_Scene_Trigger_sync(){
		m_ModId = 2;
		m_MsgId = 66;
		m_ProtoId = 578;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_idlist = 0;
		int i_idlist = 0;
        int tmp_idlist;
        // Three count-prefixed lists follow back to back: ints, then condition strings, then
        // action strings, with each count read just before its own entries.
        count_idlist = kByte.ReadShort();
        for(i_idlist=0; i_idlist < count_idlist; i_idlist++)
        {
            tmp_idlist = kByte.ReadInt();
            idlist.Add(tmp_idlist);
        }
		short count_conditionlist = 0;
		int i_conditionlist = 0;
        string tmp_conditionlist;
        count_conditionlist = kByte.ReadShort();
        for(i_conditionlist=0; i_conditionlist < count_conditionlist; i_conditionlist++)
        {
            tmp_conditionlist = kByte.ReadString();
            conditionlist.Add(tmp_conditionlist);
        }
		short count_actionlist = 0;
		int i_actionlist = 0;
        string tmp_actionlist;
        count_actionlist = kByte.ReadShort();
        for(i_actionlist=0; i_actionlist < count_actionlist; i_actionlist++)
        {
            tmp_actionlist = kByte.ReadString();
            actionlist.Add(tmp_actionlist);
        }
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Scene_Update_avatar : ProtoBase {
    public int roleId;
    public Proto_p_human_avatar_info avatar = new Proto_p_human_avatar_info();

	public Proto_S2C_Scene_Update_avatar(){
		m_ModId = 2;
		m_MsgId = 35;
		m_ProtoId = 547;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        roleId = kByte.ReadInt();
        // avatar is created along with the message and filled in place right after roleId,
        // consuming its bytes from the same buffer.
        avatar.read(kByte);
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Scene_View_out : ProtoBase {
    public int roleId;

	public Proto_S2C_Scene_View_out(){
		m_ModId = 2;
		m_MsgId = 7;
		m_ProtoId = 519;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        // Only a roleId follows the base part.
        roleId = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
