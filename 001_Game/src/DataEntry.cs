/*
 * Holds every game data model as a static field reachable through DataEntry, creates them all in
 * InitModels and fills them from named configuration tables in FirstLoad. InitModels has to run
 * before FirstLoad, because each ParseConfigsN group dereferences these fields and would hit a
 * null reference otherwise. FirstLoad runs the groups in a fixed order that does not follow their
 * numbers. Each group hands a table name and a readable label to the matching model's parse
 * method. The skill-effect table has its own flag, so it is parsed once however often its method
 * is called.
 */
using UnityEngine;
using Engine;


public class DataEntry
{
    /// <summary>
    /// Checked by SecondLoad and ThirdLoad; both start false and nothing in this class sets them.
    /// </summary>
    public static bool m_SecondLoaded = false;
    public static bool m_ThirdLoaded = false;

    /// <summary>
    /// Every model field below stays null until InitModels assigns it, so reading one before that
    /// call yields null.
    /// </summary>
    public static RoleModel roleModel;
    public static FSMModel fsmModel;
    public static SkillModel skillModel;
    public static SkillsModel skillsModel;
    public static BuffModel buffModel;
    public static TriggerModel triggerModel;
    public static MonsterModel monsterModel;
    public static SceneModel sceneModel;
    public static TaskModel taskModel;
    public static ItemModel itemModel;
    public static BagModel bagModel;
    public static NpcModel npcModel;
    public static SceneObjModel sceneObjModel;
    public static DoorModel doorModel;
    public static DropModel dropModel;
    public static FriendModel friendModel;
    public static WeaponModel weaponModel;
    public static ItemStrenModel itemStrenModel;
    public static CopyAwardModel copyAwardModel;
    public static StageModel stageModel;
    public static ChatModel chatModel;
    public static ItemRecipeModel itemRecipeModel;
    public static ItemStarModel itemStarModel;
    public static BlockModel blockModel;
    public static AreaTriggerModel areaTriggerModel;
    public static NoticeModel noticeModel;
    public static ItemSuitModel itemSuitModel;
    public static PreLoadModel preLoadModel;
    public static LoginModel loginModel;
    public static BattleTypeModel battleTypeModel;
    public static ScheduleModel scheduleModel;
    public static EquipNoticeModel equipNoticeModel;
    public static ItemStrenPosModel itemStrenPosModel;
    public static TradeModel tradeModel;
    public static SignModel signModel;
    public static TeamModel teamModel;
    public static CollectModel collectModel;
    /// <summary>
    /// Holds an AppeaEffectModel; ParseConfigs12 fills it from objeffect_conf.
    /// </summary>
    public static AppeaEffectModel objEffectModel;
    public static SocietyModel societyModel;
    public static MessageTipModel messageTipModel;
    public static MineModel mineModel;
    public static CanBreakModel canBreakModel;
    public static AuthorityModel authorityModel;
    public static SkillRoleModel skillRoleModel;
    public static FlagTowerModel flagTowerModel;
    public static ItemEnchantModel itemEnchantModel;
    public static TowerModel towerModel;
    public static LvParamModel lvParamModel;
    public static FuncModel funcModel;
    /// <summary>
    /// Holds the LoadingTipsModel that ParseConfigs4 fills from loadingTips_conf.
    /// </summary>
    public static LoadingTipsModel loadingModel;
    public static SkillSummonModel skillSummonModel;
    public static PataModel pataModel;
    public static StoryModel storyModel;
    public static GestureModel gestureModel;
    public static ItemStrenLvModel itemStrenLvModel;
    public static ItemStrenRatioModel itemStrenRatioModel;
    public static ItemStrenMaxLvModel itemStrenMaxLvModel;
    public static ExplosiveModel explosiveModel;
    public static ConstantTrapModel constantTrapModel;
    public static StateModel stateModel;
    public static PickableBuffModel pickableBuffModel;
    public static CameraTriggerModel cameraTriggerModel;
    public static ItemCultivationModel itemCultivationModel;
    public static ItemSlotModel itemSlotModel;
    public static TeamTypeModel teamTypeModel;
    public static ArenaModel arenaModel;
    public static ArenaDailyRewordModel arenaDailyRewordModel;
    public static EquipCombineModel equipCombineModel;
    public static VigourModel vigourModel;
    public static VigourRecovModel vigourRecovModel;
    public static FashionModel fashionModel;
    public static NickModel nickModel;
    public static ActiveModel activeModel;
    public static SoundModel soundModel;
    public static Tower5v5Model tower5v5Model;
    public static ExchangeCodeModel exchangeCodeModel;
    public static RedPointModel redPointModel;
	


	//创建所有的数据模型类
	public static void InitModels()
    {
        // Creates a new instance of every model with no arguments and no table data. Constructors
        // can already subscribe to events: EquipNoticeModel listens for level-up and
        // ExchangeCodeModel for the gift-code reply, so those handlers are live once this method
        // returns. Calling it again replaces every instance and drops the data the old ones held.
        roleModel = new RoleModel();
        fsmModel = new FSMModel();
        skillModel = new SkillModel();
        skillsModel = new SkillsModel();
        buffModel = new BuffModel();
        triggerModel = new TriggerModel();
        monsterModel = new MonsterModel();
        sceneModel = new SceneModel();
        taskModel = new TaskModel();
        // EquipNoticeModel's handlers look up item records through itemModel, so it must exist
        // before any of them can run.
        itemModel = new ItemModel();
        bagModel = new BagModel();
        npcModel = new NpcModel();
        sceneObjModel = new SceneObjModel();
        doorModel = new DoorModel();
        dropModel = new DropModel();
        friendModel = new FriendModel();
        weaponModel = new WeaponModel();
        stageModel = new StageModel();
        copyAwardModel = new CopyAwardModel();
        itemStrenModel = new ItemStrenModel();
        chatModel = new ChatModel();
        itemRecipeModel = new ItemRecipeModel();
        itemStarModel = new ItemStarModel();
        blockModel = new BlockModel();
        areaTriggerModel = new AreaTriggerModel();
        noticeModel = new NoticeModel();
        itemSuitModel = new ItemSuitModel();
        preLoadModel = new PreLoadModel();
        loginModel = new LoginModel();
        battleTypeModel = new BattleTypeModel();
        scheduleModel = new ScheduleModel();
        equipNoticeModel = new EquipNoticeModel();
        itemStrenPosModel = new ItemStrenPosModel();
        tradeModel = new TradeModel();
        signModel = new SignModel();
        collectModel = new CollectModel();
        objEffectModel = new AppeaEffectModel();
        societyModel = new SocietyModel();
        teamModel = new TeamModel();
		messageTipModel = new MessageTipModel();
        mineModel = new MineModel();
        canBreakModel = new CanBreakModel();
        authorityModel = new AuthorityModel();
        skillRoleModel = new SkillRoleModel();
        flagTowerModel = new FlagTowerModel();
        itemEnchantModel = new ItemEnchantModel();
        towerModel = new TowerModel();
        lvParamModel = new LvParamModel();
        funcModel = new FuncModel();
        loadingModel = new LoadingTipsModel();
        skillSummonModel = new SkillSummonModel();
        pataModel = new PataModel();
        storyModel = new StoryModel();
        gestureModel = new GestureModel();
        itemStrenLvModel = new ItemStrenLvModel();
        itemStrenRatioModel = new ItemStrenRatioModel();
        itemStrenMaxLvModel = new ItemStrenMaxLvModel();
        explosiveModel = new ExplosiveModel();
        constantTrapModel = new ConstantTrapModel();
        stateModel = new StateModel();
        pickableBuffModel = new PickableBuffModel();
        cameraTriggerModel = new CameraTriggerModel();
        itemCultivationModel = new ItemCultivationModel();
        itemSlotModel = new ItemSlotModel();
        teamTypeModel = new TeamTypeModel();
        arenaModel = new ArenaModel();
        arenaDailyRewordModel = new ArenaDailyRewordModel();
        fashionModel = new FashionModel(); 
        nickModel = new NickModel();
        equipCombineModel = new EquipCombineModel();
        vigourModel = new VigourModel();
        vigourRecovModel = new VigourRecovModel();
        activeModel = new ActiveModel();
        soundModel = new SoundModel();
        tower5v5Model = new Tower5v5Model();
        exchangeCodeModel = new ExchangeCodeModel();
        redPointModel = new RedPointModel();
    }

    /// <summary>
    /// 第一次读取模板数据（影响开始界面的加载）
    /// 只执行一次
    /// </summary>
    public static void FirstLoad()
    {
        // Runs the groups in this order: role tables first, then the state config, tasks, the
        // state machine and scenes, with scene triggers last. Changing the order changes which
        // models are already filled when each later group runs. Only the skill-effect table at the
        // end of ParseConfigs14 is guarded, so a second call parses every other table again.
        ParseConfigs4();
        ParseConfigs13();
        ParseConfigs5();
        ParseConfigs();
        ParseConfigs3();
        ParseConfigs6();
        ParseConfigs9();
        ParseConfigs8();
        ParseConfigs11();
        ParseConfigs12();
        ParseConfigs14();
        ParseConfigs1();
        ParseConfigs2();
        ParseConfigs7();
        ParseConfigs10();
    }

    public static void ThirdLoad()
    {
        if (!m_ThirdLoaded)
        {

        }
    }

    public static void SecondLoad()
    {
        if (!m_SecondLoaded)
        {

        }
    }


    /// <summary>
    /// Fills fsmModel from fsm_conf. Like every parse call here, it passes a table name and a
    /// readable label.
    /// </summary>
    public static void ParseConfigs()
    {
        fsmModel.ParseConfig("fsm_conf", "状态机");     
    }

    /// <summary>
    /// Two unrelated tables share this group: the skill list goes into skillModel and the arena
    /// daily rewards into arenaDailyRewordModel.
    /// </summary>
    public static void ParseConfigs1()
    {
        //*************************************  技能列表  **************************************
        skillModel.ParseConfig("skill_conf", "技能");
        arenaDailyRewordModel.ParseConfig("arena_conf", "竞技场奖励");
    }

    public static void ParseConfigs2()
    {

        monsterModel.ParseConfig("monster_conf", "怪物");
    }

    public static void ParseConfigs3()
    {

        sceneModel.ParseConfig("scene_conf", "场景");
        // The scene table and the scene award table both go into sceneModel. EquipNoticeModel
        // later asks sceneModel whether the role's current scene is a city.
        sceneModel.ParseAwardConfig("scene_award_conf", "场景副本结算奖励");
    }

    /// <summary>
    /// Runs first in FirstLoad. Role attributes, experience, prototypes and damage factors, loading
    /// tips, role skills, feature unlock conditions, weapons and sounds are therefore parsed before
    /// any other table.
    /// </summary>
    public static void ParseConfigs4()
    {
        //*************************************  角色相关  **************************************
        roleModel.ParseConfig("roleAttr_conf", "人物属性");
        roleModel.ParseExpConfig("roleExpr_conf", "人物经验");
        roleModel.ParseRoleProto("roleProto_conf", "人物原型");
        roleModel.ParseRoleAttrFactor("attrFactor_conf", "战力、伤害公式");
        loadingModel.ParseConfig("loadingTips_conf", "加载进度条配置");
        skillRoleModel.ParseConfig("skillRole_conf", "主角技能配置");
        funcModel.ParseConfig("func_conf", "功能开启条件配置表");
        weaponModel.ParseWeaponConfig("weapon_conf", "武器配置");
		soundModel.ParseConfig("soundmusic_conf", "音效配置表");
    }
    /// <summary>
    /// All four task tables go into taskModel: tasks, task nodes, ring-task rewards and ring-count
    /// multipliers.
    /// </summary>
    public static void ParseConfigs5()
    {
        taskModel.ParseConfig("task_conf", "任务");
        taskModel.ParseTaskNodeConfig("tasknode_conf", "任务结点");
		taskModel.ParseGuildRingAwardConfig("guildRotateReward_conf", "环任务奖励表");
		taskModel.ParseGulidLoopMultConf("guild_loop_mult_conf", "环任务环数倍乘表");
    }

    public static void ParseConfigs6()
    {

        // EquipNoticeModel reads these item records (equipPos, useLv, baseAttr, itemType, career)
        // when it decides which pickup tips to show.
        itemModel.ParseConfig("item_conf", "道具");
    }

    public static void ParseConfigs7()
    {

        sceneObjModel.ParseConfig("sceneobj_conf", "sceneObj");
    }

    public static void ParseConfigs8()
    {

        // The enhancement data is split across four models (settings, levels, ratios, max levels).
        // The socket-punch cost table and the team type table follow in the same group.
        itemStrenModel.ParseConfig("itemStrenNew_conf", "强化配置");
        itemStrenLvModel.ParseConfig("itemStrenLv_conf", "强化配置等级");
        itemStrenRatioModel.ParseConfig("itemStrenRatio_conf", "强化系数");
        itemStrenMaxLvModel.ParseConfig("itemStrenMaxLv_conf", "强化最大等级");
        itemSlotModel.ParseConfig("itemSlot_conf", "镶嵌消耗打孔石配置");
		teamTypeModel.ParseConfig("team_type_conf", "组队类型配置");
    }

    /// <summary>
    /// Mixes the npc and npc-function tables, doors, chapters and buffs. The chapter table goes
    /// into stageModel.
    /// </summary>
    public static void ParseConfigs9()
    {
        //*************************************  独立功能   **************************************
        npcModel.ParseConfig("npc_conf", "npc配置");
        npcModel.ParseNpcFunConfig("npcfunc_conf", "npc功能配置");
        doorModel.ParseConfig("door_conf", "传送门配置");
        stageModel.ParseConfig("chapter_conf", "章节配置表");

        //*************************************  战斗相关  **************************************

        buffModel.ParseConfig("buff_conf", "buff");
    }

    public static void ParseConfigs10()
    {

        // Runs last in FirstLoad.
        triggerModel.ParseConfig("scene_trigger_conf", "trigger");
    }
    public static void ParseConfigs11()
    {
        itemStarModel.ParseConfig("itemStar_conf", "升星配置");
    }
    public static void ParseConfigs12()
    {
        // Nine unrelated tables share this group, each going into its own model, among them
        // preload, suits, battle types, schedules and effects.
        itemRecipeModel.ParseConfig("itemRecipe_conf", "合成配置");
        blockModel.ParseConfig("block_conf", "阻挡物配置");
        areaTriggerModel.ParseConfig("areaTrigger_conf","区域触发器配置文件");
        preLoadModel.ParseConfig("preload_conf", "预加载");
        itemSuitModel.ParseConfig("itemSuite_conf", "套装配置");
        battleTypeModel.ParseConfig("battle_conf", "战场配置");
        scheduleModel.ParseConfig("schedule_conf", "时刻表");
        itemStrenPosModel.ParseConfig("itemStrenPos_conf", "强化位置表");
        objEffectModel.ParseConfig("objeffect_conf", "特效表");
    }
    public static void ParseConfigs13()
    {
        // Runs second in FirstLoad, right after the role tables.
        stateModel.ParseConfig("model_state_conf", "Unity状态机配置");
    }
    public static void ParseConfigs14()
    {
            // This is the largest group: scene hazards and triggers, two more role tables
            // (carriers and battle levels), feature tables and skill tables. It is the only group
            // that calls into another method, ParseConfigsSkill.
            pickableBuffModel.ParseConfig("pickableBuff_conf", "场景可拾取BUFF配置");
            cameraTriggerModel.ParseConfig("cameraTrigger_conf", "场景相机触发器配置");
            collectModel.ParseConfig("collect_conf", "采集对象表");
            mineModel.ParseConfig("mine_conf", "地雷配置");
            canBreakModel.ParseConfig("canBreak_conf", "可击碎物配置");
            authorityModel.ParseConfig("authority_conf", "无形机关");
            storyModel.ParseConfig("story_conf", "区域触发的小剧情");
            explosiveModel.ParseConfig("explosive_conf", "爆炸物配置");
            constantTrapModel.ParseConfig("constantTrap_conf", "场景常驻陷阱配置");
            roleModel.ParseRoleCarrierConfig("carrier_conf", "载具配置表");
            roleModel.ParseRoleBattleLevelConfig("battlelevel_conf", "战斗系数配置表");
            // Uses the FlagTowerModel.MOD_NAME constant as its label, not a literal.
            flagTowerModel.ParseConfig("flagtower_conf", FlagTowerModel.MOD_NAME);
            itemEnchantModel.ParseConfig("itemEnchantLv_conf", "物品附魔配置");
            lvParamModel.ParseConfig("lvparam_conf", "等级参数配置表");
            skillSummonModel.ParseConfig("skillSummon_conf", "技能召唤物");
            pataModel.ParseConfig("pata_conf", "爬塔配置");
            tower5v5Model.ParseGuardTowerCfg("tower5v5GuardTower_conf", "5v5团战住/防御基地配置");
            tower5v5Model.ParseCarrierTowerCfg("tower5v5CarrierTower_conf", "5v5团战运输塔配置");
            signModel.ParseConfig("sign_conf", "装饰配置表");
            gestureModel.ParseConfig("gesture_conf", "手势配置表");

	        /************************************** 技能相关******************************************/
	        skillsModel.ParseComboSkillConfig("combo_conf", "Combo技能配置表");
	        // The combo and buff-switch skill tables fill skillsModel before ParseConfigsSkill
	        // adds the skill-effect table to the same model.
	        skillsModel.ParseBuffSkillConfig("skillBuff_conf", "buff切换技能配置表");

            equipCombineModel.ParseConfig("itemEquipCombine_conf", "装备合成表");

            fashionModel.ParseConfig("fashion_conf", "时装配置表");

            vigourModel.ParseConfig("vigour_buy_conf", "体力购买表");
            vigourRecovModel.ParseConfig("vigour_recover_conf", "体力恢复时间");

            activeModel.ParseConfig("act_conf", "活动配置表");
           nickModel.ParseConfig("nick_conf", "称号配置表");       

        // Called here, so on the first run the skill-effect table is parsed at the very end of
        // this group, after the other skillsModel tables.
        ParseConfigsSkill();
    }

    /// <summary>
    /// Guards the skill-effect table. It is set before skillsModel.ParseConfig runs, so any later
    /// call returns without work, including one made from outside FirstLoad.
    /// </summary>
    private static bool hasLoadSkill = false;
    public static void ParseConfigsSkill()
    {
        // The first call parses skillcfg. Every later call does nothing, because the flag is never
        // reset.
        if (!hasLoadSkill)
        {
            hasLoadSkill = true;
            //**************************** 实验 ***************************
            skillsModel.ParseConfig("skillcfg", "技能效果配置");
        }
    }
}
