/*
 * Holds two tables of int id constants, FuncType and ModuleType, plus a struct with an old and a
 * new int value. The same panel often has a different number in each table. For example, the task
 * panel is 11004 in FuncType and 10007 in ModuleType, so an id must be looked up in the table it
 * belongs to.
 */
using UnityEngine;

/// <summary>
/// 功能ID列表
/// </summary>
static class FuncType
{
    /// <summary>
    /// FuncType ids sit between 11004 and 11055, and the members are not listed in numeric order.
    /// </summary>
    public const int TASK_PANEL = 11004;                /// 任务面板
    public const int CHAT_PANEL = 11020;                /// 聊天面板
    public const int GUILD_RING_TASK = 11041;           /// 帮派环任务面板
    public const int PATA_ENTRANCE = 11040;             /// 地狱塔入口


    /// <summary>
    /// DAILYTASK_PANEL, SIGNIN_PANEL and BAG_PANEL are 11007, 11008 and 11019 here; ModuleType
    /// gives the matching panels 10081, 100101 and 10011.
    /// </summary>
    public const int DAILYTASK_PANEL = 11007;           /// 日常任务面板
    public const int SIGNIN_PANEL    = 11008;           /// 日常签到面板
    public const int BAG_PANEL   = 11019;             /// 背包面板

    public const int TEAM   = 11017;                    /// 组队  
    public const int EQUIP_CUL  = 11047;                /// 装备培养
    public const int SKILL_PANEL = 11039;               /// 技能面板
    /// <summary>
    /// FRIEND_PANEL is 11016 here, while ModuleType has both FRIEND_PANEL at 100112 and
    /// FRDCOM_PANEL at 10015.
    /// </summary>
    public const int FRIEND_PANEL   = 11016;            /// 好友面板
    /// <summary>
    /// At 11055, FIVEVSFIVE_PANEL is the highest FuncType id; the ModuleType 5v5 entry is
    /// FIVEVSFIVE_ENTRANCE_PANEL at 100134.
    /// </summary>
    public const int FIVEVSFIVE_PANEL = 11055;          /// 5v5面板

}

/// <summary>
/// ModuleType ids fall in two ranges: five-digit values from 10001 to 10100, and six-digit values
/// from 100000 upward.
/// </summary>
static class ModuleType
{
    /// <summary>
    /// COMMON_BG_PANEL is 100000, a six-digit value, though it is listed first among the five-digit
    /// ids.
    /// </summary>
    public const int COMMON_BG_PANEL                = 100000;   /// 背景
    public const int LOGIN_PANEL                     = 10001;   /// 登陆面板
    public const int SERVERSELECT_PANEL              = 10002;   /// 进入游戏验证
    public const int ROLESELECT_PANEL                = 10003;   /// 选择角色面板
    public const int ROLECREATE_PANEL                = 10004;   /// 创建角色面板
    public const int FIGHT_VIEW                      = 10005;   /// 无尽之塔战斗界面
    public const int SERVERLIST_PANEL                = 10006;   /// 服务器列表面板
    public const int TASK_PANEL                      = 10007;   /// 任务面板
    public const int ROLEINFO_PANEL                  = 10008;   /// 角色信息面板
    public const int NPCDIALOG_PANEL                 = 10010;   /// NPC对话面板
    public const int BAG_PANEL                       = 10011;   /// 背包面板 
    public const int CHECK_PROP_PANEL                = 10012;   /// 道具信息面板
    public const int EQUIP_COMPARE_PANEL             = 10013;   /// 装备信息对比面板
    /// <summary>
    /// FRDCOM_PANEL at 10015 and FRIEND_PANEL at 100112 are two separate ModuleType ids.
    /// </summary>
    public const int FRDCOM_PANEL                    = 10015;   /// 好友面板
    public const int MAIL_PANEL                      = 10020;   /// 邮件系统面板
    public const int FIND_PANEL                      = 10021;   /// 查找好友面板
    public const int MENU_PANEL                      = 10022;   /// 菜单面板
    public const int SEARCHFRD_PANEL                 = 10023;   /// 搜索好友面板
    /// <summary>
    /// CHAT_PANEL is 10024 here and 11020 in FuncType.
    /// </summary>
    public const int CHAT_PANEL                      = 10024;   /// 聊天面板
    public const int COPYRESULT_PANEL                = 10026;   /// 副本战斗结算面板
    public const int CHAPTER_MAIN_PANEL              = 10027;   /// 副本地图
    public const int STAGE_ENTRY_PANEL               = 10028;   /// 进入副本面板
    public const int INLAY_MENU_PANEL                = 10030;   /// 镶嵌菜单面板
    public const int STAR_AWARD_PANEL                = 10031;   /// 副本星级奖励面板
    public const int GEMSTONE_PANEL                  = 10032;   /// 宝石界面
    public const int CARD_TURN_AWARD                 = 10033;   /// 翻牌抽奖的面板
    public const int STAR_UP_PANEL                   = 10035;   /// 红橙提升卡片品质消耗卡片的界面
    public const int STAR_UP_FULL_PANEL              = 10036;   /// 卡片升星界面
    public const int BATTLE_MODEL_SELECT_PANEL       = 10037;   /// 副本玩法选择面板
    public const int BATTLE_SINGLE_PANEL             = 10038;   /// 单人副本战斗面板
    public const int SYSTEM_SETTING_PANEL            = 10039;   /// 系统设置面板 
    public const int ITEM_SHOW_PANEL                 = 10040;   /// 道具快捷购买面板
    public const int SELL_COMMON_PANEL               = 10041;   /// 物品出售
    public const int CONSIGNMENT_PANEL               = 10044;   /// 寄售面板

    /// <summary>
    /// The guild screens use 10045 to 10050 and 10070 to 10075, skipping 10048, which is
    /// TEAM_COMMON_PANEL below.
    /// </summary>
    public const int SOCIETY_MAIN_PANEL              = 10045;   /// 公会主界面
    public const int SOCIETY_CREATE_PANEL            = 10046;   /// 公会创建界面
    public const int SOCIETY_DONATE_PANEL            = 10047;   /// 公会捐献界面
    public const int SOCIETY_INFO_PANEL              = 10049;   /// 公会信息界面
    public const int SOCIETY_MANAGER_PANEL           = 10050;   /// 公会管理界面
    public const int SOCIETY_LOG_PANEL               = 10070;   /// 公会日志界面
    public const int SOCIETY_MEM_PANEL               = 10071;   /// 公会成员界面
    public const int SOCIETY_APPLY_PANEL             = 10072;   /// 公会申请界面
    public const int SOCIETY_ACTIVITY_PANEL          = 10073;   /// 公会活动界面
    public const int SOCIETY_LIST_PANEL              = 10074;   /// 公会列表
    public const int SOCIETY_TASK_PANEL              = 10075;   /// 公会指派任务界面

    public const int BATTLE_SETTING_PANEL            = 10076;   /// 战斗设置界面

    public const int TEAM_COMMON_PANEL               = 10048;   /// 组队用通用检查界面
    public const int CREATE_TEAM_PANEL               = 10052;   /// 创建队伍界面
    public const int CHECKPOINT_PANEL                = 10053;   /// 关卡界面
    public const int BOSS_WARING                     = 10054;   /// warning界面
    /// <summary>
    /// SKILL_PANEL is 10055 here and 11039 in FuncType.
    /// </summary>
    public const int SKILL_PANEL                     = 10055;   /// 技能页面
    public const int NPC_FUNC_PANEL                  = 10057;   /// NPC头上功能面板
    public const int PVP_TOWER_DETAILE_PANEL         = 10058;   /// pvptower 详情
    public const int PVP_TOWER_CALU_AWARD_PANEL      = 10059;   /// 结算奖励面板
    /// <summary>
    /// GUILD_RING_TASK is 10060 here and 11041 in FuncType.
    /// </summary>
    public const int GUILD_RING_TASK                 = 10060;   /// 公会环任务
    /// <summary>
    /// DAILY_TASK_PANEL is 10081 though it is listed among the 10060s.
    /// </summary>
    public const int DAILY_TASK_PANEL                = 10081;   /// 日常任务面板
    public const int BATTLE_MATCH_PANEL              = 10061;   /// 匹配主面板    
    public const int TOWER_ENTRANCE_PANEL            = 10062;  /// tower 试炼塔入口
    public const int TOWER_PANEL                     = 10063;    /// 世界最高势力
    public const int TOWER_EXCHANGE                  = 10064;  /// 兑换商店
    public const int NOTICE_PANEL                    = 10065;  /// 公告面板
    public const int DISASSEMBLE_PANEL               = 10090;  /// 分解面板
    public const int SOCIETY_FETE_PANEL              = 10091;  /// 公会祭祀
    public const int ALCHEMY_PANEL                   = 10092;  /// 炼金面板
    public const int RANK_PANEL                      = 10093;  /// 排行榜面板
    public const int ITEM_LIST_PANEL                 = 10094;  /// 获取相关配置资源面板


    //------------------------------------- 以下为新模块ID -----------------------------
    public const int NEWBIE_PANEL                    = 10100;   /// 新手指引
    /// <summary>
    /// Within a block the six-digit ids mostly step by one, with gaps between blocks, for example
    /// 100106 to 100110 and 100134 to 100140.
    /// </summary>
    public const int SIGN_IN_PANEL                   = 100101;  /// 签到界面
    public const int INTRODUCTION_PANEL              = 100102;  /// 补签界面
    /// <summary>
    /// EQUIP_CULTIVATION_PANEL is 100103 here, and FuncType.EQUIP_CUL is 11047.
    /// </summary>
    public const int EQUIP_CULTIVATION_PANEL         = 100103;  /// 装备培养界面
    public const int SUIT_INFO_PANEL                 = 100104;  /// 套装说明界面
    public const int EXCHANGE_SHOP                   = 100105;  /// 兑换商店界面
    public const int REFRESH_SHOP                    = 100106;  /// 刷新商店
    public const int USESELECT_PANEL                 = 100110;  /// 武器选择
    public const int ARENA_PANEL                     = 100111;  /// 竞技场面板
    public const int FRIEND_PANEL                    = 100112;  /// 好友面板
    public const int ROLE_PANEL                      = 100113;  /// 个人装备界面    
    public const int OTHER_ROLE_PANEL                = 100114;  /// 玩家装备查看界面    
    public const int EQUIP_COMPOSE_PANEL             = 100115;  /// 装备合成界面
    public const int GENE_PANEL                      = 100116;  ///技能天赋界面
    public const int STRONGER_PANEL                  = 100120;  ///变强界面
    public const int DUNGEON_SELECT                  = 100121;  ///副本选择界面
    public const int ACTIVITY_PANEL                  = 100122;  ///活动界面
    /// <summary>
    /// PATA_PANEL is 100123, while FuncType.PATA_ENTRANCE is 11040.
    /// </summary>
    public const int PATA_PANEL                      = 100123;  ///地狱塔
    public const int STORE_PANEL                     = 100124;  ///商城界面
    public const int CLDUNGEON_PANEL                 = 100125;  ///材料副本界面 
    public const int COMPETITIVE_PANEL               = 100126;  ///竞技玩法界面
    public const int SELL_ITEM_LIST_PANEL            = 100127;  ///出售物品列表
    public const int PROP_INDICATE_PANEL             = 100128;  ///货币不足界面
    public const int THREE_VS_THREE_PANEL            = 100129;  ///3v3主界面
    public const int DIALOG_PANEL                    = 100130;  ///对话系统
    public const int THREE_VS_THREE_FINISH_PANEL     = 100131;  ///3v3战斗结算
    public const int BATTLE_1V1_PANEL                = 100132;  ///1v1战斗界面
    public const int BATTLE_1V1_VICTORY_PANEL        = 100133;  ///1v1战斗胜利结算界面
    public const int FIVEVSFIVE_ENTRANCE_PANEL       = 100134;  ///5V5领域
    public const int STORY_REVIEW                    = 100140;  /// 剧情回顾
    public const int TALK_GUID                       = 100150;  /// 剧情动画新版对话
    /// <summary>
    /// At 100151, EXCHANGE_CODE_PANEL is the largest id in ModuleType.
    /// </summary>
    public const int EXCHANGE_CODE_PANEL             = 100151;  /// 兑换码

}

/// <summary>
/// Holds a number's value before and after a change, both as int.
/// </summary>
struct ScrollNumData
{
    public int oldValue;
    public int newValue;
}
