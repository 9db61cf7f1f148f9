/*
 * Decodes three module-12 replies: an award list, loop task progress, and an invitation notice
 * naming a role and a guild. Each reads the base fields and then its own in a fixed order from the
 * shared buffer.
 */
using System;
using System.Collections.Generic;

public class Proto_S2C_Guild_Loop_reward : ProtoBase {
    public List<Proto_p_award_info> award_list = new List<Proto_p_award_info>();
    public Proto_S2C_Guild_Loop_reward(){
		m_ModId = 12;
		m_MsgId = 33;
		m_ProtoId = 3105;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 award_listSize = 0;
		Int32 award_list_i = 0;
        // A count-prefixed run of Proto_p_award_info records, the same record type the tower
        // awards use.
        award_listSize = kByte.ReadShort();
        for (award_list_i = 0; award_list_i < award_listSize; award_list_i++){
                    Proto_p_award_info award_list_i_Item = new Proto_p_award_info();
                    award_list_i_Item.read(kByte);
                    award_list.Add(award_list_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Guild_Loop_task_info : ProtoBase {
    public sbyte loop;
    public sbyte link;
    public sbyte res_link;
    public sbyte can_finsh;
    public Int32 today_crystal;
    public Proto_S2C_Guild_Loop_task_info(){
		m_ModId = 12;
		m_MsgId = 31;
		m_ProtoId = 3103;
	}
	public override void read(Engine.ByteArray kByte){
        base.read(kByte);
        // Four signed bytes, each -128 to 127, precede the 32-bit today_crystal; can_finsh is read
        // as a byte, not a bool.
        loop =          kByte.ReadByte();
        link =          kByte.ReadByte();
        res_link =      kByte.ReadByte();
        can_finsh =     kByte.ReadByte();
        today_crystal = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Guild_RetNotifyInvite : ProtoBase {
    public Int32 role_id;
    public string role_name;
    public Int32 guild_id;
    public string guild_name;
    /// <summary>
    /// update_time is kept as the raw 32-bit value sent.
    /// </summary>
    public Int32 update_time;
    public Proto_S2C_Guild_RetNotifyInvite(){
		m_ModId = 12;
		m_MsgId = 41;
		m_ProtoId = 3113;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // Two id-and-name pairs, role then guild, precede update_time; each string's length
        // decides where the next int begins.
        role_id =       kByte.ReadInt();
        role_name =     kByte.ReadString();
        guild_id =      kByte.ReadInt();
        guild_name =    kByte.ReadString();
        update_time =   kByte.ReadInt();
        }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
