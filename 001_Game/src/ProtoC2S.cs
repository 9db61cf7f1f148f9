//////////////////////////////////////////////////////////////
////战斗
public class Proto_C2S_Pvp_Pvp_sign : ProtoBase             //pk报名
{
    public int  pvpType ;

    public Proto_C2S_Pvp_Pvp_sign()     
    {
        // Module 10 and message 1 make the proto id 10 * 256 + 1 = 2561. Every constructor in this
        // file keeps m_ProtoId equal to m_ModId * 256 + m_MsgId, so changing one of the three
        // values means changing the others to match.
        m_ModId = 10;
        m_MsgId = 1;
        m_ProtoId = 2561;
    }
	/// <summary>
	/// base.write runs first, so whatever the base class puts into the buffer comes before this
	/// payload. The fields then follow in the exact order the receiver reads them, so reordering a
	/// field or changing its width breaks decoding on the other side.
	/// </summary>
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(pvpType);
	}
}
/// <summary>
/// Same payload as the sign-up message, a single int pvpType, but sent as message 5, so 10 * 256 +
/// 5 = 2565. The two messages differ only in their ids.
/// </summary>
public class Proto_C2S_Pvp_Pvp_exit : ProtoBase             //退出战斗
{
    public int pvpType;

    public Proto_C2S_Pvp_Pvp_exit()
    {
        m_ModId = 10;
        m_MsgId = 5;
        m_ProtoId = 2565;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(pvpType);
	}
}
public class Proto_C2S_Pvp_Pk_result : ProtoBase            //pk结算
{
    /// <summary>
    /// Written with WriteByte as a signed byte, so the value has to fit in -128..127.
    /// </summary>
    public sbyte isWin      ;

    public Proto_C2S_Pvp_Pk_result ()     
    {
        m_ModId = 10;
        m_MsgId = 10;
        m_ProtoId = 2570;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteByte(isWin);
	}
}
/// <summary>
/// Request in module 10 that carries a single int roleId, with proto id 10 * 256 + 8 = 2568.
/// </summary>
public class Proto_C2S_Pvp_ReqRobotInfo : ProtoBase        
{
    public int roleId;
    public Proto_C2S_Pvp_ReqRobotInfo()
    {
        m_ModId = 10;
        m_MsgId = 8;
        m_ProtoId = 2568;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(roleId);
	}
};

//////////////////////////////////////////////////////////////
////玩家角色
public class Proto_C2S_Role_ReqAcceptVigour : ProtoBase             //领取活力
{

    /// <summary>
    /// Request with no payload: write adds nothing after the base class output, so its ids alone (5
    /// * 256 + 20 = 1300) identify it.
    /// </summary>
    public Proto_C2S_Role_ReqAcceptVigour()     
    {
        m_ModId = 5;
        m_MsgId = 20;
        m_ProtoId = 1300;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}
public class Proto_C2S_Role_ReqBuyVigour : ProtoBase             //购买活力
{

    /// <summary>
    /// No payload, like the vigour-claim request. It differs from that request only by message 17,
    /// which gives proto id 1297.
    /// </summary>
    public Proto_C2S_Role_ReqBuyVigour()     
    {
        m_ModId = 5;
        m_MsgId = 17;
        m_ProtoId = 1297;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}
public class Proto_C2S_Role_ReqNoticeRedInfo : ProtoBase             //红点
{

    /// <summary>
    /// Message ids in a module need not be consecutive: here message 100 gives 5 * 256 + 100 =
    /// 1380. The payload is empty.
    /// </summary>
    public Proto_C2S_Role_ReqNoticeRedInfo()     
    {
        m_ModId = 5;
        m_MsgId = 100;
        m_ProtoId = 1380;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}
public class Proto_C2S_Role_ReqRoleInfo : ProtoBase             //角色信息(角色属性（单角色信息）)
{
    public int roleId;

    /// <summary>
    /// Same single-int payload as the role-panel request, but message 3 (1283) instead of 1. The
    /// two are told apart only by their ids.
    /// </summary>
    public Proto_C2S_Role_ReqRoleInfo()     
    {
        m_ModId = 5;
        m_MsgId = 3;
        m_ProtoId = 1283;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(roleId);
	}
};
public class Proto_C2S_Role_ReqRoleInfoList : ProtoBase
{
    /// <summary>
    /// Created at construction, so write always finds a list unless a caller replaces the field
    /// with null.
    /// </summary>
    public System.Collections.Generic.List<int> roleIdList = new System.Collections.Generic.List<int>();

    public Proto_C2S_Role_ReqRoleInfoList()
    {
        m_ModId = 5;
        m_MsgId = 15;
        m_ProtoId = 1295;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        // Variable-length block: a short count first, then one int per id. For roleIdList {11, 12,
        // 13} the stream is count 3 followed by 11, 12, 13. An empty list writes only a count of
        // 0.
        short _roleIdList = 0;
        int i = 0;
        // The count is narrowed to short and also used as the loop bound. A list of more than
        // 32767 ids therefore wraps to a negative count, and the loop writes no ids at all.
        _roleIdList = (short)roleIdList.Count;
        kByte.WriteShort(_roleIdList);
        for(i = 0; i < _roleIdList; ++i)
        {
            kByte.WriteInt(roleIdList[i]);
        }
	}
};
public class Proto_C2S_Role_ReqRolePanel : ProtoBase
{
    public int roleId;

    /// <summary>
    /// Message 1 in module 5 (5 * 256 + 1 = 1281) with one int roleId.
    /// </summary>
    public Proto_C2S_Role_ReqRolePanel()     
    {
        m_ModId = 5;
        m_MsgId = 1;
        m_ProtoId = 1281;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(roleId);
	}
};
public class Proto_C2S_Role_ReqRoleSkill : ProtoBase             //角色技能
{

    /// <summary>
    /// No payload; proto id 5 * 256 + 11 = 1291.
    /// </summary>
    public Proto_C2S_Role_ReqRoleSkill()     
    {
        m_ModId = 5;
        m_MsgId = 11;
        m_ProtoId = 1291;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}
public class Proto_C2S_Role_ReqRoleSkillUp : ProtoBase             //角色技能升级
{
    /// <summary>
    /// Sent as the sole int of the payload, with proto id 5 * 256 + 13 = 1293.
    /// </summary>
    public int  skillId     ;

    public Proto_C2S_Role_ReqRoleSkillUp ()     
    {
        m_ModId = 5;
        m_MsgId = 13;
        m_ProtoId = 1293;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(skillId);
	}
}

public class Proto_C2S_Progress_ReqChapterReward : ProtoBase             //领取章节奖励
{
    public int chapter_type     ;
    public int chapter_id       ;

    public Proto_C2S_Progress_ReqChapterReward ()     
    {
        // Module 7 and message 6, so 7 * 256 + 6 = 1798. It is the only module-7 request here.
        m_ModId = 7;
        m_MsgId = 6;
        m_ProtoId = 1798;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        // chapter_type is written before chapter_id. Both are ints, so swapping them would still
        // decode without error but would carry the wrong meaning.
        kByte.WriteInt(chapter_type);
        kByte.WriteInt(chapter_id);
	}
}

//////////////////////////////////////////////////////////////
////基地
public class Proto_C2S_Robbase_Rob_info : ProtoBase             //基地信息
{
    public Proto_C2S_Robbase_Rob_info()
    {
        // Module 18 messages start at 18 * 256 = 4608, so message 1 becomes 4609. The payload is
        // empty.
        m_ModId = 18;
        m_MsgId = 1;
        m_ProtoId = 4609;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}

public class Proto_C2S_Robbase_Destroy_base : ProtoBase             //摧毁基地
{
    public int  forceId     ;

    public Proto_C2S_Robbase_Destroy_base ()     
    {
        m_ModId = 18;
        m_MsgId = 10;
        m_ProtoId = 4618;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        // forceId goes out as an int here, while the read-begin message sends its force_id as a
        // short. The same concept has different widths in the two messages.
        kByte.WriteInt(forceId);
	}
}
public class Proto_C2S_Robbase_Leave_award : ProtoBase             //离开自己的基地
{
    /// <summary>
    /// No payload; 18 * 256 + 7 = 4615.
    /// </summary>
    public Proto_C2S_Robbase_Leave_award()
    {
        m_ModId = 18;
        m_MsgId = 7;
        m_ProtoId = 4615;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}
public class Proto_C2S_Robbase_Player_dead : ProtoBase             //玩家死亡
{
    public int  deadRoleId  ;
    public int  killRoleId  ;

    public Proto_C2S_Robbase_Player_dead ()     
    {
        m_ModId = 18;
        m_MsgId = 12;
        m_ProtoId = 4620;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        // The dead role comes first and the killer second. Both are ints, so the receiver can only
        // tell them apart by position.
        kByte.WriteInt(deadRoleId);
        kByte.WriteInt(killRoleId);
	}
}
public class Proto_C2S_Robbase_Get_info : ProtoBase             //获取基地信息
{
    /// <summary>
    /// Empty payload like the base-info request. It differs from it only by message 8 (4616 rather
    /// than 4609).
    /// </summary>
    public Proto_C2S_Robbase_Get_info()
    {
        m_ModId = 18;
        m_MsgId = 8;
        m_ProtoId = 4616;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}
public class Proto_C2S_Robbase_Read_begin : ProtoBase             //开始读条
{
    public int  base_gid            ;
    public int  role_id             ;
    /// <summary>
    /// The only short among the four fields. The layout is int, int, short, int, and that mixed
    /// order must be matched exactly by the reader.
    /// </summary>
    public short force_id           ;
    /// <summary>
    /// Sent as a plain int after force_id.
    /// </summary>
    public int  begin_servertick    ;

    public Proto_C2S_Robbase_Read_begin ()     
    {
        m_ModId = 18;
        m_MsgId = 21;
        m_ProtoId = 4629;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(base_gid);
        kByte.WriteInt(role_id);
        kByte.WriteShort(force_id);
        kByte.WriteInt(begin_servertick);
	}
}
public class Proto_C2S_Robbase_Read_break : ProtoBase             //读条被打断
{
    /// <summary>
    /// Uses the same base_gid and role_id prefix as the read-begin message, so both identify the
    /// same base and role in the same order.
    /// </summary>
    public int  base_gid    ;
    public int  role_id     ;

    public Proto_C2S_Robbase_Read_break ()     
    {
        m_ModId = 18;
        m_MsgId = 23;
        m_ProtoId = 4631;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(base_gid);
        kByte.WriteInt(role_id);
	}
};

//////////////////////////////////////////////////////////////
////场景
public class Proto_C2S_Scene_Enter_dungeon : ProtoBase             //请求进入副本(单人)
{
    public short sceneProto     ;

    public Proto_C2S_Scene_Enter_dungeon ()     
    {
        // Module 2 starts at 2 * 256 = 512, so message 1 is 513. The scene id is sent as a short.
        m_ModId = 2;
        m_MsgId = 1;
        m_ProtoId = 513;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteShort(sceneProto);
	}
}
public class Proto_C2S_Scene_Mission_fail : ProtoBase             //副本失败
{
    /// <summary>
    /// Same single-short payload as the dungeon-entry request, distinguished by message 17 (529).
    /// </summary>
    public short sceneProto     ;

    public Proto_C2S_Scene_Mission_fail ()     
    {
        m_ModId = 2;
        m_MsgId = 17;
        m_ProtoId = 529;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteShort(sceneProto);
	}
}	
public class Proto_C2S_Scene_Single_victory : ProtoBase             //通关某个波次(单人)
{
    /// <summary>
    /// Written as a short, followed by curhp as an int.
    /// </summary>
    public short sceneProto ;
    public int   curhp      ;

    public Proto_C2S_Scene_Single_victory ()     
    {
        m_ModId = 2;
        m_MsgId = 14;
        m_ProtoId = 526;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteShort(sceneProto);
        kByte.WriteInt(curhp);
	}
}
public class Proto_C2S_Scene_City_skip : ProtoBase       //副本跳转
{
    /// <summary>
    /// The only field of this message, written as a short; proto id 520.
    /// </summary>
    public short  cityId        ;

    public Proto_C2S_Scene_City_skip ()     
    {
        m_ModId = 2;
        m_MsgId = 8;
        m_ProtoId = 520;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteShort(cityId);
	}
}
public class Proto_C2S_Scene_Get_viewin : ProtoBase       //请求查看当前场景(视野变化，全量玩家信息或者怪物信息)
{

    /// <summary>
    /// No payload; 2 * 256 + 3 = 515.
    /// </summary>
    public Proto_C2S_Scene_Get_viewin ()     
    {
        m_ModId = 2;
        m_MsgId = 3;
        m_ProtoId = 515;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
};
public class Proto_C2S_Scene_Item_pick : ProtoBase       //客户端拾取(宝箱)物件
{
    /// <summary>
    /// Written as a short. The doubled semicolon in write is an empty statement and adds nothing to
    /// the stream.
    /// </summary>
    public short  objTag        ;

    public Proto_C2S_Scene_Item_pick ()     
    {
        m_ModId = 2;
        m_MsgId = 12;
        m_ProtoId = 524;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteShort(objTag);;
	}
}
public class Proto_C2S_Scene_Kill_obj : ProtoBase       //击杀物体
{
    /// <summary>
    /// The layout is a short index followed by three floats for the position in x, y, z order.
    /// </summary>
    public short  objIdx        ;
    public float  posX          ;         //位置
    public float  posY          ;   
    public float  posZ          ;   

    public Proto_C2S_Scene_Kill_obj ()     
    {
        m_ModId = 2;
        m_MsgId = 13;
        m_ProtoId = 525;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteShort(objIdx);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
	}
}
public class Proto_C2S_Scene_Leave_dungeon : ProtoBase     //请求退出
{

    /// <summary>
    /// Empty payload; 2 * 256 + 2 = 514.
    /// </summary>
    public Proto_C2S_Scene_Leave_dungeon ()     
    {
        m_ModId = 2;
        m_MsgId = 2;
        m_ProtoId = 514;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}
public class Proto_C2S_Scene_Obj_die : ProtoBase             //物件死亡
{
    /// <summary>
    /// Written first as an int, ahead of the short index, the three position floats and the killer
    /// int.
    /// </summary>
    public int    gid           ;
    public short  index         ;       //对服务端来说,这个索引结合位置就可以唯一校验objGid对应的物件
    public float  posX          ;
    public float  posY          ;
    public float  posZ          ;
    public int    killer        ;

    public Proto_C2S_Scene_Obj_die ()     
    {
        m_ModId = 2;
        m_MsgId = 19;
        m_ProtoId = 531;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(gid);
        kByte.WriteShort(index);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
        kByte.WriteInt(killer);
	}
}
public class Proto_C2S_Scene_Player_autofight : ProtoBase     //玩家自动战斗
{
    /// <summary>
    /// One signed byte is the whole payload; proto id 2 * 256 + 74 = 586.
    /// </summary>
    public sbyte isAuto;

    public Proto_C2S_Scene_Player_autofight ()     
    {
        m_ModId = 2;
        m_MsgId = 74;
        m_ProtoId = 586;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteByte(isAuto);;
	}
}
public class Proto_C2S_Scene_Player_buff_off : ProtoBase             //玩家buff消失通知
{
    /// <summary>
    /// roleId is written before buffId, and both are ints.
    /// </summary>
    public int  roleId          ;
    public int  buffId          ; 

    public Proto_C2S_Scene_Player_buff_off ()     
    {
        m_ModId = 2;
        m_MsgId = 47;
        m_ProtoId = 559;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(roleId);
        kByte.WriteInt(buffId);
	}
}
public class Proto_C2S_Scene_Player_buff_on : ProtoBase             //玩家buff施放通知
{
    public int    casterId      ;           //施放者标识
    public int    victimId      ;           //受害目者标识
    public int    buffId        ;           //buffId
    public float  t             ;           //持续时间
    /// <summary>
    /// The only string field among these messages. How WriteString frames the text, such as any
    /// length prefix or encoding, is decided by Engine.ByteArray.
    /// </summary>
    public string paramStr      ;           //参数

    public Proto_C2S_Scene_Player_buff_on ()     
    {
        m_ModId = 2;
        m_MsgId = 45;
        m_ProtoId = 557;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(casterId);
        kByte.WriteInt(victimId);
        kByte.WriteInt(buffId);
        // The duration goes out as a float, between the int buffId and the string.
        kByte.WriteFloat(t);
        kByte.WriteString(paramStr);
	}
}
public class Proto_C2S_Scene_Player_move : ProtoBase             //玩家移动(给服务器同步用)
{
    public int    mapId         ;       //地图编号
    /// <summary>
    /// Only x and z direction components are sent, while the start position carries all three axes.
    /// </summary>
    public float  moveDircX     ;       //移动方向
    public float  moveDircZ     ; 
    public float  posX          ;       //起点位置
    public float  posY          ; 
    public float  posZ          ;
    public int    tick          ;       //时间

    public Proto_C2S_Scene_Player_move ()     
    {
        m_ModId = 2;
        m_MsgId = 22;
        m_ProtoId = 534;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        // Layout: int map, four floats (two direction components and three position floats minus
        // one, see below), int tick. The full order is map, moveDircX, moveDircZ, posX, posY,
        // posZ, tick.
        kByte.WriteInt(mapId);
        kByte.WriteFloat(moveDircX);
        kByte.WriteFloat(moveDircZ);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
        kByte.WriteInt(tick);
	}
}
/// <summary>
/// Same layout as the move message without the two direction floats: int map, three position
/// floats, int tick. Message 24 gives proto id 536.
/// </summary>
public class Proto_C2S_Scene_Player_move_stop : ProtoBase             //玩家停步
{
    public int    mapId         ;       //地图编号
    public float  posX          ;       //位置
    public float  posY          ; 
    public float  posZ          ;
    public int    tick          ;       //时间

    public Proto_C2S_Scene_Player_move_stop ()     
    {
        m_ModId = 2;
        m_MsgId = 24;
        m_ProtoId = 536;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(mapId);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
        kByte.WriteInt(tick);
	}
}
public class Proto_C2S_Scene_Player_relive : ProtoBase             //玩家复活(单人副本里用)
{
    /// <summary>
    /// A single signed byte; proto id 2 * 256 + 18 = 530.
    /// </summary>
    public sbyte relive     ;

    public Proto_C2S_Scene_Player_relive ()     
    {
        m_ModId = 2;
        m_MsgId = 18;
        m_ProtoId = 530;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteByte(relive);
	}
}
public class Proto_C2S_Scene_Player_skill_move : ProtoBase             //玩家移动性施放技能(给服务器同步用)
{
    public int    mapId         ;       //地图编号
    public int    skillId       ;       //技能id
    /// <summary>
    /// skillLv and camp are single signed bytes placed between ints. The byte-level layout is int,
    /// int, byte, int, byte, then six floats and a closing int.
    /// </summary>
    public sbyte  skillLv       ;       //技能等级
    public int    groupId       ;       //战斗小组
    public sbyte  camp          ;       //角色类型
    public float  dircX         ;       //攻击方向
    public float  dircY         ;         
    public float  dircZ         ;
    public float  endX          ;       //技能最终结果
    public float  endY          ; 
    public float  endZ          ;
    public int    tick          ;       //时间

    public Proto_C2S_Scene_Player_skill_move ()     
    {
        m_ModId = 2;
        m_MsgId = 71;
        m_ProtoId = 583;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(mapId);
        kByte.WriteInt(skillId);
        kByte.WriteByte(skillLv);
        kByte.WriteInt(groupId);
        kByte.WriteByte(camp);
        kByte.WriteFloat(dircX);
        kByte.WriteFloat(dircY);
        kByte.WriteFloat(dircZ);
        kByte.WriteFloat(endX);
        kByte.WriteFloat(endY);
        kByte.WriteFloat(endZ);
        kByte.WriteInt(tick);
	}
}
public class Proto_C2S_Scene_Player_skill_shoot : ProtoBase             //玩家普通子弹性施放技能
{
    /// <summary>
    /// Like the skill-move message but with no leading mapId. It sends a start position, a target
    /// id and a trailing float range after the tick.
    /// </summary>
    public int    skillId       ;       //技能id
    public sbyte  skillLv       ;       //技能等级
    public int    groupId       ;       //战斗小组
    public sbyte  camp          ;       //角色类型
    public float  dircX         ;       //攻击方向
    public float  dircY         ;         
    public float  dircZ         ;
    public float  posX          ;       //起点位置
    public float  posY          ; 
    public float  posZ          ;
    public int    targetId      ;       //攻击目标
    public int    tick          ;       //时间
    public float  range         ;       //施放范围

    public Proto_C2S_Scene_Player_skill_shoot ()     
    {
        m_ModId = 2;
        m_MsgId = 38;
        m_ProtoId = 550;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(skillId);
        kByte.WriteByte(skillLv);
        kByte.WriteInt(groupId);
        kByte.WriteByte(camp);
        kByte.WriteFloat(dircX);
        kByte.WriteFloat(dircY);
        kByte.WriteFloat(dircZ);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
        kByte.WriteInt(targetId);
        kByte.WriteInt(tick);
        kByte.WriteFloat(range);
	}
}
/// <summary>
/// Carries no camp byte, unlike the other skill messages. Its fields are skillId, skillLv, groupId,
/// three direction floats, three end floats and tick.
/// </summary>
public class Proto_C2S_Scene_Player_skill_summon : ProtoBase             //玩家召唤性施放技能(给服务器同步用)
{
    public int    skillId       ;       //技能id
    public sbyte  skillLv       ;       //技能等级
    public int    groupId       ;       //战斗小组
    public float  dircX         ;       //攻击方向
    public float  dircY         ;         
    public float  dircZ         ;
    public float  endX          ;       //技能最终结果
    public float  endY          ; 
    public float  endZ          ;
    public int    tick          ;       //时间

    public Proto_C2S_Scene_Player_skill_summon ()     
    {
        m_ModId = 2;
        m_MsgId = 69;
        m_ProtoId = 581;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(skillId);
        kByte.WriteByte(skillLv);
        kByte.WriteInt(groupId);
        kByte.WriteFloat(dircX);
        kByte.WriteFloat(dircY);
        kByte.WriteFloat(dircZ);
        kByte.WriteFloat(endX);
        kByte.WriteFloat(endY);
        kByte.WriteFloat(endZ);
        kByte.WriteInt(tick);
	}
}
public class Proto_C2S_Scene_Player_skill_use : ProtoBase             //玩家非移动/召唤/子弹类技能
{
    public int    skillId       ;       //技能id
    public sbyte  skillLv       ;       //技能等级
    public sbyte  camp          ;       //角色类型
    public float  posX          ;       //起点位置
    public float  posY          ; 
    public float  posZ          ;
    public float  dircX         ;       //攻击方向
    public float  dircY         ;         
    public float  dircZ         ;
    /// <summary>
    /// Only x and z are sent for this direction, while the direction and end vectors above and
    /// below carry all three axes.
    /// </summary>
    public float  forwardX      ;       //表现方向
    public float  forwardZ      ;     
    public float  endX          ;       //技能结束
    public float  endY          ; 
    public float  endZ          ;
    public int    tick          ;       //时间
    public int    targetId      ;
    public int    comboId       ;       //出招id

    public Proto_C2S_Scene_Player_skill_use ()     
    {
        m_ModId = 2;
        m_MsgId = 40;
        m_ProtoId = 552;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        // Field order: skillId, skillLv, camp, position, direction, forward, end, tick, targetId,
        // comboId. targetId and comboId come after tick here, whereas the shoot message puts
        // targetId before tick.
        kByte.WriteInt(skillId);
        kByte.WriteByte(skillLv);
        kByte.WriteByte(camp);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
        kByte.WriteFloat(dircX);
        kByte.WriteFloat(dircY);
        kByte.WriteFloat(dircZ);
        kByte.WriteFloat(forwardX);
        kByte.WriteFloat(forwardZ);
        kByte.WriteFloat(endX);
        kByte.WriteFloat(endY);
        kByte.WriteFloat(endZ);
        kByte.WriteInt(tick);
        kByte.WriteInt(targetId);
        kByte.WriteInt(comboId);
	}
}
public class Proto_C2S_Scene_Player_special_move : ProtoBase             //玩家特殊移动
{
    public int    mapId         ;       //地图编号
    /// <summary>
    /// Movement type as one signed byte, placed right after the int mapId and before the direction
    /// floats.
    /// </summary>
    public sbyte  mtype         ;       //移动类型
    public float  moveDircX     ;       //移动方向
    public float  moveDircZ     ; 
    public float  posX          ;       //起点位置
    public float  posY          ; 
    public float  posZ          ;
    public int    tick          ;       //时间

    public Proto_C2S_Scene_Player_special_move ()     
    {
        m_ModId = 2;
        m_MsgId = 36;
        m_ProtoId = 548;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(mapId);
        kByte.WriteByte(mtype);
        kByte.WriteFloat(moveDircX);
        kByte.WriteFloat(moveDircZ);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
        kByte.WriteInt(tick);
	}
}
public class Proto_C2S_Scene_Over_leave : ProtoBase             //通关完离开
{
    /// <summary>
    /// No payload; 2 * 256 + 86 = 598.
    /// </summary>
    public Proto_C2S_Scene_Over_leave ()     
    {
        m_ModId = 2;
        m_MsgId = 86;
        m_ProtoId = 598;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
	}
}
public class Proto_C2S_Scene_Ai_move : ProtoBase             //AI移动信息
{
    /// <summary>
    /// Written first. It is followed by the three start floats, the three destination floats and
    /// the int tick.
    /// </summary>
    public int objId;
    public float fromposX      ;       //起点位置
    public float fromposY      ; 
    public float fromposZ      ;
    public float toposX;
    public float toposY;
    public float toposZ;
    public int tick;

    public Proto_C2S_Scene_Ai_move ()     
    {
        m_ModId = 2;
        m_MsgId = 49;
        m_ProtoId = 561;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(objId);
        kByte.WriteFloat(fromposX);
        kByte.WriteFloat(fromposY);
        kByte.WriteFloat(fromposZ);
        kByte.WriteFloat(toposX);
        kByte.WriteFloat(toposY);
        kByte.WriteFloat(toposZ);
        kByte.WriteInt(tick);
	}
}
/// <summary>
/// The start position is the stop point. No destination floats are sent, which makes this the move
/// message without the "to" block.
/// </summary>
public class Proto_C2S_Scene_Ai_move_stop : ProtoBase             //AI停步信息
{
    public int    objId         ;       
    public float  fromposX      ;       //起点位置
    public float  fromposY      ; 
    public float  fromposZ      ;
    public int    tick          ;       //时间

    public Proto_C2S_Scene_Ai_move_stop ()     
    {
        m_ModId = 2;
        m_MsgId = 51;
        m_ProtoId = 563;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(objId);
        kByte.WriteFloat(fromposX);
        kByte.WriteFloat(fromposY);
        kByte.WriteFloat(fromposZ);
        kByte.WriteInt(tick);
	}
}
public class Proto_C2S_Scene_Judge_addobj : ProtoBase             //添加剧情对象
{
    /// <summary>
    /// Eleven values are written in declaration order: eight ints and four floats, interleaved as
    /// gid, otype, protoid, three floats, four ints, then the float face.
    /// </summary>
    public int    gid           ;
    public int    otype         ;
    public int    protoid       ;
    public float  posx          ;
    public float  posy          ;
    public float  posz          ;
    public int    forceId       ;
    public int    groupId       ;
    public int    intype        ;
    public int    index         ;
    public float  face          ;

    public Proto_C2S_Scene_Judge_addobj ()     
    {
        m_ModId = 2;
        m_MsgId = 59;
        m_ProtoId = 571;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(gid);
        kByte.WriteInt(otype);
        kByte.WriteInt(protoid);
        kByte.WriteFloat(posx);
        kByte.WriteFloat(posy);
        kByte.WriteFloat(posz);
        kByte.WriteInt(forceId);
        kByte.WriteInt(groupId);
        kByte.WriteInt(intype);
        kByte.WriteInt(index);
        kByte.WriteFloat(face);
	}
}
/// <summary>
/// Five parallel lists, each written as its own count-prefixed block. Nothing in write makes their
/// lengths match, so the receiver gets whatever lengths each list has.
/// </summary>
public class Proto_C2S_Scene_Judge_attr_change : ProtoBase             //属性变化
{
    public System.Collections.Generic.List<int>   gid = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int>   diffHP = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<short> itype = new System.Collections.Generic.List<short>();
    public System.Collections.Generic.List<sbyte> attrId = new System.Collections.Generic.List<sbyte>();
    public System.Collections.Generic.List<float> attrVal = new System.Collections.Generic.List<float>();

    public Proto_C2S_Scene_Judge_attr_change ()     
    {
        m_ModId = 2;
        m_MsgId = 55;
        m_ProtoId = 567;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        // Block order is gid, diffHP, itype, attrId, attrVal. Each block is a short count followed
        // by that many elements of the list's own width. For gid {7}, diffHP {-20} and the other
        // three lists empty, the stream is 1, 7, 1, -20, 0, 0, 0.
        short _gid    = 0;
        int i = 0;
        _gid = (short)gid.Count;
        kByte.WriteShort(_gid);
        // The bound is the short-cast count. A list longer than 32767 wraps to a negative count,
        // and the loop writes none of its elements.
        for(i = 0; i < _gid; ++i)
        {
            kByte.WriteInt(gid[i]);
        }

        // The same i is reused in every loop. Each loop resets it to 0, so the earlier loops leave
        // it in no usable state.
        short _diffHP = 0;
        _diffHP = (short)diffHP.Count;
        kByte.WriteShort(_diffHP);
        for(i = 0; i < _diffHP; ++i)
        {
            kByte.WriteInt(diffHP[i]);
        }

        short _itype  = 0;
        _itype = (short)itype.Count;
        kByte.WriteShort(_itype);
        for(i = 0; i < _itype; ++i)
        {
            kByte.WriteShort(itype[i]);
        }

        short _attrId = 0;
        _attrId = (short)attrId.Count;
        kByte.WriteShort(_attrId);
        for(i = 0; i < _attrId; ++i)
        {
            // attrId entries are signed bytes, so each id must fit in -128..127.
            kByte.WriteByte(attrId[i]);
        }

        short _attrVal= 0;
        _attrVal = (short)attrVal.Count;
        kByte.WriteShort(_attrVal);
        for(i = 0; i < _attrVal; ++i)
        {
            kByte.WriteFloat(attrVal[i]);
        }
	}
}
public class Proto_C2S_Scene_Judge_removeobj : ProtoBase             //移除剧情对象
{
    /// <summary>
    /// Sent as an int, while the object-death message sends its index as a short.
    /// </summary>
    public int  index       ;

    public Proto_C2S_Scene_Judge_removeobj ()     
    {
        m_ModId = 2;
        m_MsgId = 76;
        m_ProtoId = 588;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(index);
	}
}
public class Proto_C2S_Scene_Changeweapon_begin : ProtoBase             //换武器开始（停止子弹统计）
{
    /// <summary>
    /// The only payload is one int. The weapon-change begin and done messages share this layout and
    /// differ only by message 61 versus 63.
    /// </summary>
    public int  gid         ;

    public Proto_C2S_Scene_Changeweapon_begin ()     
    {
        m_ModId = 2;
        m_MsgId = 61;
        m_ProtoId = 573;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(gid);
	}
}
public class Proto_C2S_Scene_Changeweapon_done : ProtoBase             //换武器结束（开始子弹统计）
{
    /// <summary>
    /// Same int gid as the begin message; proto id 2 * 256 + 63 = 575.
    /// </summary>
    public int  gid         ;

    public Proto_C2S_Scene_Changeweapon_done ()     
    {
        m_ModId = 2;
        m_MsgId = 63;
        m_ProtoId = 575;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(gid);
	}
}
public class Proto_C2S_Scene_Background_change : ProtoBase             //背景切换  背景和不背景
{
    /// <summary>
    /// A single signed byte; proto id 2 * 256 + 29 = 541.
    /// </summary>
    public sbyte  isBack     ;

    public Proto_C2S_Scene_Background_change ()     
    {
        m_ModId = 2;
        m_MsgId = 29;
        m_ProtoId = 541;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteByte(isBack);
	}
}

public class Proto_C2S_Scene_Notice_turn_card : ProtoBase             //玩家挑战翻牌活动
{
    public sbyte type; //类型 0代表先走到某层，翻牌；1代表不推动场景直接翻牌
    public sbyte index; //如果是0，index为第几层，如果是1，index为第几张牌
    public Proto_C2S_Scene_Notice_turn_card()
    {
        m_ModId = 2;
        m_MsgId = 32;
        m_ProtoId = 544;
    }
    public override void write(Engine.ByteArray kByte)
    {
        base.write(kByte);
        // type is written before index, so the receiver knows how to interpret index once it reads
        // it.
        kByte.WriteByte(type);
        kByte.WriteByte(index);
    }
}

public class Proto_C2S_Scene_Obj_skill_move : ProtoBase             //物体移动性施放技能(给服务器同步用)
{
    /// <summary>
    /// Takes the place of mapId in the player skill-move message. The remaining fields and their
    /// order are the same, with message 73 giving 585.
    /// </summary>
    public int gid;
    public int skillId;       //技能id
    public sbyte skillLv;       //技能等级
    public int groupId;       //战斗小组
    public sbyte camp;          //角色类型
    public float dircX;       //攻击方向
    public float dircY;
    public float dircZ;
    public float endX;       //技能最终结果
    public float endY;
    public float endZ;
    public int tick;       //时间

    public Proto_C2S_Scene_Obj_skill_move()
    {
        m_ModId = 2;
        m_MsgId = 73;
        m_ProtoId = 585;
    }
    public override void write(Engine.ByteArray kByte)
    {
        base.write(kByte);
        kByte.WriteInt(gid);
        kByte.WriteInt(skillId);
        kByte.WriteByte(skillLv);
        kByte.WriteInt(groupId);
        kByte.WriteByte(camp);
        kByte.WriteFloat(dircX);
        kByte.WriteFloat(dircY);
        kByte.WriteFloat(dircZ);
        kByte.WriteFloat(endX);
        kByte.WriteFloat(endY);
        kByte.WriteFloat(endZ);
        kByte.WriteInt(tick);
    }
}
public class Proto_C2S_Scene_Obj_skill_shoot : ProtoBase             //物体子弹性施放技能(给服务器同步用)
{
    /// <summary>
    /// A leading gid followed by exactly the player shoot layout. That includes the trailing float
    /// range after tick.
    /// </summary>
    public int gid;
    public int skillId;       //技能id
    public sbyte skillLv;       //技能等级
    public int groupId;       //战斗小组
    public sbyte camp;          //角色类型
    public float dircX;       //攻击方向
    public float dircY;
    public float dircZ;
    public float posX;       //起点位置
    public float posY;
    public float posZ;
    public int targetId;       //攻击目标
    public int tick;       //时间
    public float range;       //施放范围

    public Proto_C2S_Scene_Obj_skill_shoot()
    {
        m_ModId = 2;
        m_MsgId = 43;
        m_ProtoId = 555;
    }
    public override void write(Engine.ByteArray kByte)
    {
        base.write(kByte);
        kByte.WriteInt(gid);
        kByte.WriteInt(skillId);
        kByte.WriteByte(skillLv);
        kByte.WriteInt(groupId);
        kByte.WriteByte(camp);
        kByte.WriteFloat(dircX);
        kByte.WriteFloat(dircY);
        kByte.WriteFloat(dircZ);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
        kByte.WriteInt(targetId);
        kByte.WriteInt(tick);
        kByte.WriteFloat(range);
    }
}
public class Proto_C2S_Scene_Obj_skill_use : ProtoBase             //物体非移动/召唤/子弹类技能
{
    /// <summary>
    /// A leading gid followed by the player skill-use field order, ending in tick, targetId,
    /// comboId; message 44 gives 556.
    /// </summary>
    public int gid;
    public int skillId;       //技能id
    public sbyte skillLv;       //技能等级
    public sbyte camp;          //角色类型
    public float posX;       //起点位置
    public float posY;
    public float posZ;
    public float dircX;       //攻击方向
    public float dircY;
    public float dircZ;
    public float forwardX;       //表现方向
    public float forwardZ;
    public float endX;       //技能结束
    public float endY;
    public float endZ;
    public int tick;       //时间
    public int targetId;
    public int comboId;       //出招id

    public Proto_C2S_Scene_Obj_skill_use()
    {
        m_ModId = 2;
        m_MsgId = 44;
        m_ProtoId = 556;
    }
    public override void write(Engine.ByteArray kByte)
    {
        base.write(kByte);
        kByte.WriteInt(gid);
        kByte.WriteInt(skillId);
        kByte.WriteByte(skillLv);
        kByte.WriteByte(camp);
        kByte.WriteFloat(posX);
        kByte.WriteFloat(posY);
        kByte.WriteFloat(posZ);
        kByte.WriteFloat(dircX);
        kByte.WriteFloat(dircY);
        kByte.WriteFloat(dircZ);
        kByte.WriteFloat(forwardX);
        kByte.WriteFloat(forwardZ);
        kByte.WriteFloat(endX);
        kByte.WriteFloat(endY);
        kByte.WriteFloat(endZ);
        kByte.WriteInt(tick);
        kByte.WriteInt(targetId);
        kByte.WriteInt(comboId);
    }
}
public class Proto_C2S_Scene_Obj_interactive : ProtoBase             //对ai物件的交互交互请求
{
    /// <summary>
    /// The request-type byte goes before the int gid.
    /// </summary>
    public sbyte rType;
    public int gid;

    public Proto_C2S_Scene_Obj_interactive()
    {
        m_ModId = 2;
        m_MsgId = 67;
        m_ProtoId = 579;
    }
    public override void write(Engine.ByteArray kByte)
    {
        base.write(kByte);
        kByte.WriteByte(rType);
        kByte.WriteInt(gid);
    }
}
public class Proto_C2S_Scene_On_carrier : ProtoBase             //玩家上载具
{
    public int    roleId        ;
    /// <summary>
    /// Created at construction, so write can call carrierInfo.write without a null check unless a
    /// caller replaces the field.
    /// </summary>
    public Proto_p_carrier_info carrierInfo = new Proto_p_carrier_info();

    public Proto_C2S_Scene_On_carrier ()     
    {
        m_ModId = 2;
        m_MsgId = 83;
        m_ProtoId = 595;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(roleId);
        // The nested record writes its own fields straight after roleId, with no length or count
        // in front. The receiver has to know that record's layout to find where it ends.
        carrierInfo.write(kByte);
	}
}
public class Proto_C2S_Scene_Auto_shoot : ProtoBase             //服务端通知主机子弹， roleid 替换bc
{
    public int    roleId        ;
    /// <summary>
    /// Layout: int roleId, signed byte isAuto, then autoID and autoLv as ints.
    /// </summary>
    public sbyte  isAuto        ;
    public int    autoID        ;
    public int    autoLv        ;

    public Proto_C2S_Scene_Auto_shoot ()     
    {
        m_ModId = 2;
        m_MsgId = 81;
        m_ProtoId = 593;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        kByte.WriteInt(roleId);
        kByte.WriteByte(isAuto);
        kByte.WriteInt(autoID);
        kByte.WriteInt(autoLv);
	}
}
public class Proto_C2S_Scene_Obj_sync : ProtoBase             //服务器同步场景中的obj
{
    public int    roleId        ;
    /// <summary>
    /// Created empty at construction; each element serializes itself.
    /// </summary>
    public System.Collections.Generic.List<Proto_p_obj_viewin> objs    = new System.Collections.Generic.List<Proto_p_obj_viewin>();

    public Proto_C2S_Scene_Obj_sync ()     
    {
        m_ModId = 2;
        m_MsgId = 79;
        m_ProtoId = 591;
    }
	public override void write(Engine.ByteArray kByte)
	{
		base.write(kByte);
        // Unlike the other list messages, an int (roleId) comes before the short count. The
        // count-then-elements pattern follows, so two objects give roleId, 2, then each object's
        // own bytes.
        short _objs   = 0;
        int i = 0;
        kByte.WriteInt(roleId);
        _objs = (short)objs.Count;
        kByte.WriteShort(_objs);
        // The bound is the short-cast count. More than 32767 objects wraps negative, and then no
        // objects are written after the count.
        for(i = 0; i < _objs; ++i)
        {
            objs[i].write(kByte);
        }
	}
}
