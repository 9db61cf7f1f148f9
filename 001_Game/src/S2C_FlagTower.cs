/*
 * Decodes module-17 replies for a two-side tower mode: a snapshot of towers and both teams, tower
 * list refreshes, score and kill changes, the begin, break and done steps of a read on a tower,
 * and award lists on leaving or winning. Read_begin, Read_break and Read_done each carry tower_gid
 * as their first field. Every list is a 16-bit count followed by that many records, each filling
 * itself from the shared buffer, and every protocol id is module × 256 + message.
 */
using System;
using System.Collections.Generic;

public class Proto_S2C_Flagtower_Dungeon_info : ProtoBase {
    /// <summary>
    /// Read before sideA and sideB, so the tower count decides where the team records start.
    /// </summary>
    public List<Proto_p_tower_info> towers = new List<Proto_p_tower_info>();
    public Proto_p_tower_team sideA = new Proto_p_tower_team();
    public Proto_p_tower_team sideB = new Proto_p_tower_team();
    public Proto_S2C_Flagtower_Dungeon_info(){
		m_ModId = 17;
		m_MsgId = 1;
		// 4353 is 17 × 256 + 1, the same id rule the other decoders follow.
		m_ProtoId = 4353;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 towersSize = 0;
		Int32 towers_i = 0;
        towersSize = kByte.ReadShort();
        for (towers_i = 0; towers_i < towersSize; towers_i++){
                    Proto_p_tower_info towers_i_Item = new Proto_p_tower_info();
                    towers_i_Item.read(kByte);
                    towers.Add(towers_i_Item);
        }
        // sideA always precedes sideB; both objects exist from construction and are filled in
        // place.
        sideA.read(kByte);
        sideB.read(kByte);
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Flagtower_Kill_change : ProtoBase {
    public Int32 roleId;
    /// <summary>
    /// kill and dead are 16-bit, unlike the 32-bit ids they pair with.
    /// </summary>
    public Int16 kill;
    public Int32 deadId;
    public Int16 dead;
    public Proto_S2C_Flagtower_Kill_change(){
		m_ModId = 17;
		m_MsgId = 3;
		m_ProtoId = 4355;
	}
	public override void read(Engine.ByteArray kByte){
        base.read(kByte);
        // Two id-and-count pairs: roleId with its kill value, then deadId with its dead value.
        roleId =    kByte.ReadInt();
        kill =      kByte.ReadShort();
        deadId =    kByte.ReadInt();
        dead =      kByte.ReadShort();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Flagtower_Leave_award : ProtoBase {
    public List<Proto_p_award_info> awards = new List<Proto_p_award_info>();
    public Proto_S2C_Flagtower_Leave_award(){
		m_ModId = 17;
		m_MsgId = 5;
		m_ProtoId = 4357;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 awardsSize = 0;
		Int32 awards_i = 0;
        // Same award record type as Tower_victory, with up to 32767 entries.
        awardsSize = kByte.ReadShort();
        for (awards_i = 0; awards_i < awardsSize; awards_i++){
                    Proto_p_award_info awards_i_Item = new Proto_p_award_info();
                    awards_i_Item.read(kByte);
                    awards.Add(awards_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Flagtower_Read_begin : ProtoBase {
    public Int32 tower_gid;
    public Int32 role_id;
    /// <summary>
    /// begin_servertick is kept as the 32-bit value sent; no conversion happens here.
    /// </summary>
    public Int32 begin_servertick;
    public Proto_S2C_Flagtower_Read_begin(){
		m_ModId = 17;
		m_MsgId = 22;
		m_ProtoId = 4374;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        tower_gid = kByte.ReadInt();
        role_id = kByte.ReadInt();
        begin_servertick = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Flagtower_Read_break : ProtoBase {
    public Int32 tower_gid;
    public Proto_S2C_Flagtower_Read_break(){
		m_ModId = 17;
		m_MsgId = 24;
		m_ProtoId = 4376;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        tower_gid = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Flagtower_Read_done : ProtoBase {
    public Int32 tower_gid;
    /// <summary>
    /// Only Read_done adds forceid after tower_gid; Read_break carries the id alone.
    /// </summary>
    public Int32 forceid;
    public Proto_S2C_Flagtower_Read_done(){
		m_ModId = 17;
		m_MsgId = 26;
		m_ProtoId = 4378;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        tower_gid = kByte.ReadInt();
        forceid = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Flagtower_Score_change : ProtoBase {
    public Int16 scoreA;
    public Int16 scoreB;
    public Proto_S2C_Flagtower_Score_change(){
		m_ModId = 17;
		m_MsgId = 2;
		m_ProtoId = 4354;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // Both scores are 16-bit, so each spans -32768 to 32767.
        scoreA =    kByte.ReadShort();
        scoreB =    kByte.ReadShort();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Flagtower_Tower_info : ProtoBase {
    /// <summary>
    /// Same count-then-records layout as towers in Dungeon_info, but with no team records after it.
    /// </summary>
    public List<Proto_p_tower_info> towers = new List<Proto_p_tower_info>();
    public Proto_S2C_Flagtower_Tower_info(){
		m_ModId = 17;
		m_MsgId = 8;
		m_ProtoId = 4360;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 towersSize = 0;
		Int32 towers_i = 0;
        towersSize = kByte.ReadShort();
        for (towers_i = 0; towers_i < towersSize; towers_i++){
                    Proto_p_tower_info towers_i_Item = new Proto_p_tower_info();
                    towers_i_Item.read(kByte);
                    towers.Add(towers_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Flagtower_Tower_victory : ProtoBase {
    public sbyte isWin;
    public List<Proto_p_award_info> awards = new List<Proto_p_award_info>();
    public Proto_S2C_Flagtower_Tower_victory(){
		m_ModId = 17;
		m_MsgId = 4;
		m_ProtoId = 4356;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 awardsSize = 0;
		Int32 awards_i = 0;
        // isWin is read before the award count, unlike Leave_award whose payload starts with the
        // count.
        isWin = kByte.ReadByte();
        awardsSize = kByte.ReadShort();
        // A count of zero still yields a complete message with an empty awards list.
        for (awards_i = 0; awards_i < awardsSize; awards_i++){
                    Proto_p_award_info awards_i_Item = new Proto_p_award_info();
                    awards_i_Item.read(kByte);
                    awards.Add(awards_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
