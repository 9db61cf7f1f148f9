/*
 * Decodes six module-9 replies carrying chat traffic: channel and private broadcasts, a chat
 * logger list, a list of role brief records, a voice payload and a clear notice with one id. The
 * two broadcast decoders read the same sender block (id, name, VIP level, level, send_proto_id,
 * content, voice_id); the channel one prefixes it with channel_type and the private one appends
 * inline voice bytes and a time. Lists are prefixed by a 16-bit count and filled by appending one
 * item at a time.
 */
using System;
using System.Collections.Generic;

public class Proto_S2C_Chat_Broadcast_channel_chat_info : ProtoBase {
    public sbyte channel_type;
    public Int32 send_roleid;
    public string send_role_name;
    public sbyte send_role_viplv;
    public sbyte send_role_lv;
    public sbyte send_proto_id;
    public string msg_content;
    public Int32 voice_id;
    public Proto_S2C_Chat_Broadcast_channel_chat_info(){
		m_ModId = 9;
		m_MsgId = 4;
		m_ProtoId = 2308;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // The only field ahead of the sender block; the private broadcast starts directly at
        // send_roleid.
        channel_type =          kByte.ReadByte();
        send_roleid =           kByte.ReadInt();
        // ReadString consumes a variable amount, so where send_role_viplv begins depends on the
        // name read here.
        send_role_name =        kByte.ReadString();
        send_role_viplv =       kByte.ReadByte();
        send_role_lv =          kByte.ReadByte();
        send_proto_id =         kByte.ReadByte();
        msg_content =           kByte.ReadString();
        voice_id =              kByte.ReadInt();
        }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Chat_Broadcast_private_chat_info : ProtoBase {
    public Int32 send_roleid;
    public string send_role_name;
    public sbyte send_role_viplv;
    public sbyte send_role_lv;
    public sbyte send_proto_id;
    public string msg_content;
    public Int32 voice_id;
    /// <summary>
    /// Holds the voice bytes as signed values, -128 to 127, in buffer order; it starts empty and
    /// only read adds to it.
    /// </summary>
    public List<sbyte> voice_msg = new List<sbyte>();
    public Int32 time;
    public Proto_S2C_Chat_Broadcast_private_chat_info(){
		m_ModId = 9;
		m_MsgId = 2;
		m_ProtoId = 2306;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // Declared first, but the voice count is only read after voice_id, partway through the
        // message.
        Int16 voice_msgSize = 0;
		Int32 voice_msg_i = 0;
        send_roleid =           kByte.ReadInt();
        send_role_name =        kByte.ReadString();
        send_role_viplv =       kByte.ReadByte();
        send_role_lv =          kByte.ReadByte();
        send_proto_id =         kByte.ReadByte();
        msg_content =           kByte.ReadString();
        voice_id =              kByte.ReadInt();
        // voice_msgSize bytes follow one by one and time comes after them, so the count must be
        // exact for time to land right; zero or a negative count means no voice bytes and time
        // follows voice_id directly.
        voice_msgSize = kByte.ReadShort();
        for (voice_msg_i = 0; voice_msg_i < voice_msgSize; voice_msg_i++){
                    voice_msg.Add(kByte.ReadByte());
        }
        time =                  kByte.ReadInt();
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Chat_Ret_clear_chat_logger : ProtoBase {
    public Int32 recvId;
    public Proto_S2C_Chat_Ret_clear_chat_logger(){
		m_ModId = 9;
		m_MsgId = 10;
		m_ProtoId = 2314;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // The whole payload after the base fields is one 32-bit recvId.
        recvId = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Chat_Ret_contrct : ProtoBase {
    /// <summary>
    /// Filled from a count-prefixed run of Proto_p_role_brief_info records, each reading itself.
    /// </summary>
    public List<Proto_p_role_brief_info> brief_info = new List<Proto_p_role_brief_info>();
    public Proto_S2C_Chat_Ret_contrct() {
		m_ModId = 9;
		m_MsgId = 12;
		m_ProtoId = 2316;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 brief_infoSize = 0;
		Int32 brief_info_i = 0;
        brief_infoSize = kByte.ReadShort();
        for (brief_info_i = 0; brief_info_i < brief_infoSize; brief_info_i++){
                    Proto_p_role_brief_info brief_info_i_Item = new Proto_p_role_brief_info();
                    brief_info_i_Item.read(kByte);
                    brief_info.Add(brief_info_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Chat_Send_chat_logger : ProtoBase {
    /// <summary>
    /// Entries are Proto_chat_logger_info records kept in buffer order.
    /// </summary>
    public List<Proto_chat_logger_info> logger_list = new List<Proto_chat_logger_info>();
    public Proto_S2C_Chat_Send_chat_logger(){
		m_ModId = 9;
		m_MsgId = 8;
		m_ProtoId = 2312;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 logger_listSize = 0;
		Int32 logger_list_i = 0;
        // Same count-then-records layout as the other lists here, so up to 32767 logger entries.
        logger_listSize = kByte.ReadShort();
        for (logger_list_i = 0; logger_list_i < logger_listSize; logger_list_i++){
                    Proto_chat_logger_info logger_list_i_Item = new Proto_chat_logger_info();
                    logger_list_i_Item.read(kByte);
                    logger_list.Add(logger_list_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Chat_Send_voice_msg : ProtoBase {
    public Int32 voice_id;
    public List<sbyte> voice_msg = new List<sbyte>();
    public Proto_S2C_Chat_Send_voice_msg(){
		m_ModId = 9;
		m_MsgId = 6;
		m_ProtoId = 2310;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 voice_msgSize = 0;
		Int32 voice_msg_i = 0;
        // voice_id precedes the length, matching its place in the private broadcast just before
        // voice_msgSize.
        voice_id = kByte.ReadInt();
        voice_msgSize = kByte.ReadShort();
        for (voice_msg_i = 0; voice_msg_i < voice_msgSize; voice_msg_i++){
                    voice_msg.Add(kByte.ReadByte());
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
