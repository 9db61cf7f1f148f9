/*
 * Decodes team-module server messages: entry errors, creation and join results, an invite, a
 * friend list and the full team state. Each read calls base.read and then takes fields from the
 * ByteArray in order. Every list is led by a short count and filled with nested records that read
 * themselves from the same buffer.
 */
using Engine;
public class Proto_S2C_Team_Cannot_enter_reason : ProtoBase {
    public System.Collections.Generic.List<Proto_team_role_error> error_list = new System.Collections.Generic.List<Proto_team_role_error>();

	public Proto_S2C_Team_Cannot_enter_reason(){
		m_ModId = 14;
		m_MsgId = 15;
		// 14 × 256 + 15 = 3599, which matches m_ModId × 256 + m_MsgId as in every other
		// constructor here.
		m_ProtoId = 3599;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_error_list = 0;
		int i_error_list = 0;
        // A count of 0 or less leaves error_list empty, because the loop condition fails at once.
        count_error_list = kByte.ReadShort();
        for(i_error_list=0; i_error_list < count_error_list; i_error_list++)
        {
            Proto_team_role_error tmp = new Proto_team_role_error();
            tmp.read(kByte);
            error_list.Add(tmp);
        }
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Team_Create_result : ProtoBase {
    public int team_id;

	public Proto_S2C_Team_Create_result(){
		m_ModId = 14;
		m_MsgId = 3;
		m_ProtoId = 3587;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        team_id = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Team_Friend_list : ProtoBase {
    public sbyte type;
    public System.Collections.Generic.List<Proto_p_team_role_info> friend_list = new System.Collections.Generic.List<Proto_p_team_role_info>();

	public Proto_S2C_Team_Friend_list(){
		m_ModId = 14;
		m_MsgId = 5;
		m_ProtoId = 3589;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_friend_list = 0;
		int i_friend_list = 0;
        // type is a single signed byte read before the count, so the count starts one byte after
        // the base part.
        type = kByte.ReadByte();
        count_friend_list = kByte.ReadShort();
        for(i_friend_list=0; i_friend_list < count_friend_list; i_friend_list++)
        {
            Proto_p_team_role_info tmp = new Proto_p_team_role_info();
            tmp.read(kByte);
            friend_list.Add(tmp);
        }
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Team_Join_result : ProtoBase {
    public sbyte result;

	public Proto_S2C_Team_Join_result(){
		m_ModId = 14;
		m_MsgId = 7;
		m_ProtoId = 3591;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        // One signed byte is the whole payload.
        result = kByte.ReadByte();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Team_Send_invite : ProtoBase {
    public int role_id;
    public string role_name;
    public int team_id;
    public int sceneProto_id;

	public Proto_S2C_Team_Send_invite(){
		m_ModId = 14;
		m_MsgId = 13;
		m_ProtoId = 3597;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        role_id = kByte.ReadInt();
        // The string sits between two ints, so team_id starts wherever ReadString stops consuming
        // bytes.
        role_name = kByte.ReadString();
        team_id = kByte.ReadInt();
        sceneProto_id = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Team_Team_info : ProtoBase {
    public int team_id;
    public int sceneProto_id;
    public int captain;
    public System.Collections.Generic.List<Proto_p_team_role_info> role_list = new System.Collections.Generic.List<Proto_p_team_role_info>();
    public System.Collections.Generic.List<Proto_p_team_fight_info> fight_info = new System.Collections.Generic.List<Proto_p_team_fight_info>();

	public Proto_S2C_Team_Team_info(){
		m_ModId = 14;
		m_MsgId = 1;
		m_ProtoId = 3585;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_role_list = 0;
		int i_role_list = 0;
		short count_fight_info = 0;
		int i_fight_info = 0;
        team_id = kByte.ReadInt();
        sceneProto_id = kByte.ReadInt();
        // All three ints come before either list.
        captain = kByte.ReadInt();
        count_role_list = kByte.ReadShort();
        for(i_role_list=0; i_role_list < count_role_list; i_role_list++)
        {
            Proto_p_team_role_info tmp = new Proto_p_team_role_info();
            tmp.read(kByte);
            role_list.Add(tmp);
        }
        // fight_info's count is read only after every role_list entry, so a role record that reads
        // too few or too many bytes shifts this count.
        count_fight_info = kByte.ReadShort();
        for(i_fight_info=0; i_fight_info < count_fight_info; i_fight_info++)
        {
            // Each loop creates its own tmp in block scope, so the two lists never share an
            // instance.
            Proto_p_team_fight_info tmp = new Proto_p_team_fight_info();
            tmp.read(kByte);
            fight_info.Add(tmp);
        }
    }

    /// <summary>
    /// FULL_NAME resolves to this class's name through the static constructor's declaring type.
    /// </summary>
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
