using UnityEngine;

/// <summary>
/// 任务类型
/// 用于展示的任务分类
/// </summary>
public enum TASK_TYPE
{
    /// <summary>
    /// 主线任务
    /// 任务左边栏展示为主线
    /// 主线剧情任务用零星的任务礼包带代替
    /// </summary>
    MAIN = 1,

    /// <summary>
    /// 支线任务
    /// 任务左边栏展示为支线
    /// 例如：引导任务，签到任务，抽牌任务，找好友任务等等
    /// </summary>
    BRANCH,

    /// <summary>
    /// 公会环任务
    /// 任务左边栏展示为公会
    /// 1，每天首次登陆公会时第一相遇NPC接取任务
    /// 2，前往执行任务
    /// 3，每周５轮,完成后重新投放下一个环，每天一轮完成后刷新按钮出现
    /// </summary>
    GUILD_RING,

    /// <summary>
    /// 日常任务
    /// 任务左边栏展示为日常
    /// 每天重复刷新的任务	
    /// </summary>
    DAILY,

    /// <summary>
    /// 活动任务
    /// 任务左边栏展示为活动
    /// 1，是一种挂在固定模块为一个主要玩法的任务，如单机副本和无尽之塔模块下
    /// 2，一旦接取，直接出现，没有接取与未接取状态之分
    /// 3，任务完成的稀有度	
    /// </summary>
    ACTIVITY
};

/// <summary>
/// 任务状态
/// </summary>
public enum TASK_STATE {
    /// <summary>
    /// 不可接
    /// 独立任务在任务界面不显示
    /// 活动任务页面显示一个未激活闪开启的图标
    /// </summary>
	NOT_ACCEPTABLE = 0,

    /// <summary>
    /// 可接
    /// 独立任务左边栏标签为金顿号即可接取
    /// 活动任务未完成黑色
    /// </summary>
	ACCEPTABLE,

    /// <summary>
    /// 进行中
    /// </summary>
	GOING_ON,

    /// <summary>
    /// 可提交
    /// 独立任务左边栏标签为蓝问号即可提交
    /// 活动任务已完成蓝色
    /// 活动任务可领取
    /// </summary>
	CAN_BE_DONE
};

/**
 * @ClassName TaskEventType 
 * @Brief 任务记录
*/

public enum TaskEventType {

    KILL_MONSTER = 1,					// 杀怪
    GET_ITEM = 2,						// 拿道具
    PASS_MISSION = 3,					// 通关
    ENTER_MISSION = 4,					// 进入关卡
    COMMUNICATE_WITHNPC = 5,			// 与NPC对话
    EQUIPMENT_EQUIP = 6,                // 装备装备
    EQUIPMENT_STRENGTH = 7,				// 武器强化
    EQUIPMENT_DISASSEMBLY = 8,			// 武器分解
    AREAN_JOIN = 9,						// 进入竞技场
    SKILL_UPGRADE = 10,					// 技能升级
    AREAN_COMPLETE_1V1 = 11,			// 完成1v1胜利
    AREAN_COMPLETE_3V3_FLAGTOWER = 12,	// 完成3v3胜利
    AREAN_WIN_1V1 = 13,					// 竞技场连胜1v1
    AREAN_WIN_3V3_FLAGTOWER = 14,       // 竞技场连胜3v3
    PLAYER_LEVEL = 15,					// 玩家等级达到%v级
    PLAYER_BATTLE_VALUE = 16,			// 玩家达到%v战斗力
    ENTER_MISSION_XX_TIMES = 17,		// 完成X轮
    HAS_EQUIPMENT = 18,					// 集齐XX级X件装备
    HAS_SUIT = 19,						// 集齐XX级XX套装
    EXCHANGE_ITEMS1 = 20,				// 兑换某道具
    EXCHANGE_ITEMS2 = 21,				// 兑换任意道具
    LEARN_SKILL = 22,					// 学习技能
    STRENGTH_EQUIMENT1 = 23,			// 装备某件强化至XXX级
    STRENGTH_EQUIMENT2 = 24,			// 装备当前阶段的装备全部强化至XX级
    JOIN_GUILD = 25,					// 成功加入公会
    INLAY_GEM = 26,						// 成功镶嵌宝石
    HAS_GEM_XX_LEVEL = 27,				// 扩大镶嵌至XX级宝石
    BAPS_EQUIMENT = 28,					// 装备接受一次祝福
    HAS_XX_FRIENDS = 29,				// 累积添加XX好友
    FINISHED_XX_TYPE_TASK = 30,			// 完成X类型任务X次
    GUILD_RING_ONE_ROUND = 31,			// 完成一轮公会任务
    PASS_STORY_MISSION = 32,            // 完成剧情副本%v
    PASS_ELITE_MISSION = 33,			// 完成章节精英副本%v1-%v2
    COST_UNBIND_DIAMON = 34,			// 消耗%v个绑定钻石
    COST_BIND_DIAMON = 35,				// 消耗%v个非绑定钻石
    COST_TILI = 36,						// 消耗%v点体力
    TEAM_BATTLE = 37,                   // 组队战斗
    AREAN_3V31 = 38,
    AREAN_3V3 = 39,                     // 完成3v3战斗
    CHALLENGE_MISSION = 40,				// 挑战无尽之塔事件
    AREAN_5V5 = 41,
    AREAN_5V5_WIN = 42,

    TASK_EVENT_OPEN_EXCHANGE_SHOP = 53,//任务事件：武器兑换商店（i）
    TASK_EVENT_EQUIP_STR_LEVEL = 54,//任务事件：装备强化到20-30级（i）
    TASK_EVENT_PANEL_SHOP = 55,//任务事件：购买商品（）
    TASK_EVENT_SIGN_PER_DAY = 56,//任务事件：每日签到（i）
    TASK_EVENT_PUTON_SUIT = 57,//任务事件：装备穿戴新套装（i）
    TASK_EVENT_PANEL_REFLESH_SHOP = 58,//任务事件：商店刷新商品（i）
    TASK_EVENT_PANEL_FRIEND = 59,//任务事件：赠送好友超过1个礼物（）
    TASK_EVENT_SKILL_UPGRADE = 60,//任务事件：技能升级（i）
    TASK_EVENT_FINISH_5V5 = 61, // 参加X次5V5战斗
};
