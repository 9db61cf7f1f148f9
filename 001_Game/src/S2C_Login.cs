/*
 * Decodes module-1 replies: a heartbeat time, a login list with a time, role creation and
 * reconnect results, the role's base profile, a notice text and a server error. Each protocol id
 * follows module × 256 + message, e.g. 1 × 256 + 4 = 260 for the profile. RoleBaseInfo has the
 * longest layout, mixing bytes, shorts, floats, ints, strings and a nested avatar record, so any
 * change to one of its reads moves every field after it.
 */
using System;
using System.Collections.Generic;

public class Proto_S2C_Login_Heart : ProtoBase {
    public Int32 serverTime;
    public Proto_S2C_Login_Heart(){
		m_ModId = 1;
		m_MsgId = 101;
		m_ProtoId = 357;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        serverTime = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Login_Login : ProtoBase {
    public List<Proto_p_login_info> login_info = new List<Proto_p_login_info>();
    public Int32 unixtime;
    public Proto_S2C_Login_Login(){
		m_ModId = 1;
		m_MsgId = 2;
		m_ProtoId = 258;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 login_infoSize = 0;
		Int32 login_info_i = 0;
        // The login_info records come first; unixtime is only reached after all of them are read.
        login_infoSize = kByte.ReadShort();
        for (login_info_i = 0; login_info_i < login_infoSize; login_info_i++){
                    Proto_p_login_info login_info_i_Item = new Proto_p_login_info();
                    login_info_i_Item.read(kByte);
                    login_info.Add(login_info_i_Item);
        }
        unixtime =              kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Login_RetCreateRole : ProtoBase {
    public sbyte succ;
    public string reason;
    public Proto_S2C_Login_RetCreateRole(){
		m_ModId = 1;
		m_MsgId = 8;
		m_ProtoId = 264;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // succ is a signed byte, and reason is a string read after it whatever succ holds.
        succ =      kByte.ReadByte();
        reason =    kByte.ReadString();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Login_RetReconnect : ProtoBase {
    public Int32 ifSucc;
    public Int32 cid;
    public Proto_S2C_Login_RetReconnect(){
		m_ModId = 1;
		m_MsgId = 10;
		m_ProtoId = 266;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // ifSucc is a full 32-bit int here, unlike the byte-sized succ of role creation.
        ifSucc =    kByte.ReadInt();
        cid =       kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Login_RoleBaseInfo : ProtoBase {
    public Int32 roleId;
    public sbyte roleProto;
    public string roleName;
    public sbyte lv;
    public sbyte vip_lv;
    public Int16 mapId;
    public Single posX;
    public Single posY;
    public Single posZ;
    public Int32 realGold;
    public Int32 bindGold;
    public Int32 gold;
    public Int32 honorGold;
    /// <summary>
    /// Created with the message and filled in place between honorGold and vigour.
    /// </summary>
    public Proto_p_human_avatar_info avatar = new Proto_p_human_avatar_info();
    public Int32 vigour;
    public Int32 guild_id;
    public sbyte guild_lv;
    public string guild_name;
    public sbyte guild_post;
    public Int32 guildGold;
    public Int32 expr;
    public Int32 is_auto_fight;
    public string guid;
    public Proto_S2C_Login_RoleBaseInfo(){
		m_ModId = 1;
		m_MsgId = 4;
		m_ProtoId = 260;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        roleId =        kByte.ReadInt();
        roleProto =     kByte.ReadByte();
        roleName =      kByte.ReadString();
        lv =            kByte.ReadByte();
        vip_lv =        kByte.ReadByte();
        mapId =         kByte.ReadShort();
        // posX, posY and posZ are read as three floats in x, y, z order right after mapId.
        posX =          kByte.ReadFloat();
        posY =          kByte.ReadFloat();
        posZ =          kByte.ReadFloat();
        // realGold, bindGold, gold and honorGold follow in this order; all four are 32-bit, so
        // swapping two lines would swap their values without any read failing.
        realGold =      kByte.ReadInt();
        bindGold =      kByte.ReadInt();
        gold =          kByte.ReadInt();
        honorGold =     kByte.ReadInt();
        // The avatar record reads its own fields here, so its length decides where vigour starts.
        avatar.read(kByte);
        vigour =        kByte.ReadInt();
        guild_id =      kByte.ReadInt();
        guild_lv =      kByte.ReadByte();
        // guild_name sits between guild_lv and guild_post; the whole guild block is read whatever
        // guild_id holds.
        guild_name =    kByte.ReadString();
        guild_post =    kByte.ReadByte();
        guildGold =     kByte.ReadInt();
        expr =          kByte.ReadInt();
        is_auto_fight = kByte.ReadInt();
        // guid, a string, closes the message.
        guid =          kByte.ReadString();
        }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Login_Send_notice : ProtoBase {
    public string notice;
    public Proto_S2C_Login_Send_notice(){
		m_ModId = 1;
		m_MsgId = 7;
		m_ProtoId = 263;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        notice = kByte.ReadString();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Login_ServError : ProtoBase {
    public Int32 protoCode;
    public UInt16 code;
    public Proto_S2C_Login_ServError(){
		m_ModId = 1;
		m_MsgId = 5;
		m_ProtoId = 261;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        protoCode = kByte.ReadInt();
        // code is unsigned 16-bit, 0 to 65535, and is read after the 32-bit protoCode.
        code =      kByte.ReadUShort();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
