/*
 * Entity kinds. One number space, the otype of sceneobj_conf, Proto_p_obj_viewin and
 * S2C_Scene_Judge_addobj, which is also EntityBase.entityType and the key of EntityManager's
 * creators and pools. The code spells it several ways (EntityType, eEntityType, VoBase.ENTITY_TYPE,
 * GameMacro.ENTITY_TYPE_*, ROLE_TYPE, SEntityType, EntityTypeDefine, Protocol.EntityType); every
 * spelling takes its number from EntityType, so they all agree.
 *
 * Fixed by the code: 1 player and 2 main role (ModMove), 21 monster (PreLoadManager), 54 the 5v5
 * robot player (SceneBase skips otype 54 when it adds the scene table's objects, because
 * SceneTower5V5 adds those robots from the server's machine info). The others are grouped by tens:
 * roles 1..9, NPCs 11.., monsters and what they summon 21.., scene objects 31.., 5v5 objects 51...
 */

/// <summary>The kinds; several names of one kind come from different callers.</summary>
public class EntityType
{
    // roles
    public const int Player = 1;
    public const int PLAYER = Player;
    public const int ENTITY_PLAYER = Player;
    public const int EntityPlayer = Player;
    public const int EntityType_Player = Player;
    public const int MainRole = 2;
    public const int EntityType_MainRole = MainRole;
    public const int EntityType_MainRolePool = MainRole;
    public const int RobotPlayer = 3;           //竞技场机器人
    public const int FakeRole = 4;              //主角分身
    public const int Sys = 9;
    public const int EntitySys = Sys;

    // NPCs
    public const int NPC = 11;
    public const int EntityType_Npc = NPC;
    public const int EntityType_Task = 12;      //任务NPC

    // monsters
    public const int Monster = 21;
    public const int TYPE_MONSTER = Monster;
    public const int Boss = 22;
    public const int SkillSummon = 23;
    public const int EntitySkillSummon = SkillSummon;

    // scene objects
    public const int Collect = 31;
    public const int Door = 32;
    public const int Block = 33;
    public const int AreaTrigger = 34;
    public const int Sign = 35;
    public const int EntitySign = Sign;
    public const int NaviStone = 36;
    public const int ExploreNavi = 37;          //探索前进点 (EntityMine)
    public const int CanBreak = 38;
    public const int InsurgentAuthorityNPC = 39;
    public const int Explosive = 40;
    public const int ConstantTrap = 41;
    public const int PickableBuff = 42;
    public const int CameraTrigger = 43;
    public const int FlagTower = 44;

    // 5v5
    public const int Carrier = 51;
    public const int CarrierTower = 52;
    public const int GuardTower = 53;
    public const int Robot5v5Player = 54;
    public const int NPC_ROBOT = Robot5v5Player;

    /// <summary>Size of EntityManager's pool array: every kind is below it.</summary>
    public const int MAX = 80;
}

public enum eEntityType
{
    PLAYER = EntityType.Player,
    ROLE = EntityType.MainRole,
    MONSTER = EntityType.Monster,
    COLLECT = EntityType.Collect,
    DOOR = EntityType.Door,
    BLOCK = EntityType.Block,
    AREATRIGGER = EntityType.AreaTrigger,
    CANBREAK = EntityType.CanBreak,
    AUTHORITY = EntityType.InsurgentAuthorityNPC,
    EXPLOSIVE = EntityType.Explosive,
    CONSTANT_TRAP = EntityType.ConstantTrap,
    MECHANISM = EntityType.CameraTrigger,
    GUARD_CARRIER = EntityType.Carrier,
    CARRIER_TOWER = EntityType.CarrierTower,
    GUARD_TOWER = EntityType.GuardTower,
    GUARDTOWER_5v5 = EntityType.GuardTower,
    ROBOTPLAYER_5V5 = EntityType.Robot5v5Player,
}

public class VoBase
{
    public enum ENTITY_TYPE
    {
        ROBOT_PLAYER = EntityType.RobotPlayer,
        NPC = EntityType.NPC,
        MONSTER = EntityType.Monster,
        NAVI = EntityType.NaviStone,
        MINE = EntityType.ExploreNavi,
        PICKABLE_BUFF = EntityType.PickableBuff,
        ROBOT_PLAYER_5V5 = EntityType.Robot5v5Player,
    }
}

/// <summary>The kinds as SceneBase.AddObj switches on them.</summary>
public class GameMacro
{
    public const int ENTITY_TYPE_PLAYER = EntityType.Player;
    public const int ENTITY_TYPE_MAIN_PLAYER = EntityType.MainRole;
    public const int ENTITY_TYPE_ROBOT_PLAYER = EntityType.RobotPlayer;
    public const int ENTITY_TYPE_SYS = EntityType.Sys;
    public const int ENTITY_TYPE_NPC = EntityType.NPC;
    public const int ENTITY_TYPE_MONSTER = EntityType.Monster;
    public const int ENTITY_TYPE_SKILL_SUMMON = EntityType.SkillSummon;
    public const int ENTITY_TYPE_COLLECT = EntityType.Collect;
    public const int ENTITY_TYPE_DOOR = EntityType.Door;
    public const int ENTITY_TYPE_BLOCK = EntityType.Block;
    public const int ENTITY_TYPE_AREA_TRIGGER = EntityType.AreaTrigger;
    public const int ENTITY_TYPE_SIGN = EntityType.Sign;
    public const int ENTITY_TYPE_NAVI = EntityType.NaviStone;
    public const int ENTITY_TYPE_MINE = EntityType.ExploreNavi;
    public const int ENTITY_TYPE_CANBREAK = EntityType.CanBreak;
    public const int ENTITY_TYPE_AUTHORITY = EntityType.InsurgentAuthorityNPC;
    public const int ENTITY_TYPE_EXPLOSIVE = EntityType.Explosive;
    public const int ENTITY_TYPE_CONSTANT_TRAP = EntityType.ConstantTrap;
    public const int ENTITY_TYPE_PICKABLE_BUFF = EntityType.PickableBuff;
    public const int ENTITY_TYPE_CAMERA_TRIGGER = EntityType.CameraTrigger;
    public const int ENTITY_TYPE_FLAG_TOWER = EntityType.FlagTower;
    public const int ENTITY_TYPE_CARRIER = EntityType.Carrier;
    public const int ENTITY_TYPE_5V5_CARRIER_TOWER = EntityType.CarrierTower;
    public const int ENTITY_TYPE_5V5_GUARD_TOWER = EntityType.GuardTower;
    public const int ENTITY_TYPE_ROBOT_PLAYER_5V5 = EntityType.Robot5v5Player;
}

/// <summary>
/// The kinds as EntityBase tests them. The carrier kinds and the birthplaces are immune to logic
/// buffs (CanAddLogicType); the goods, rare carrier and coloured birthplace kinds name objects
/// that no creator makes, so they have numbers of their own in the 5v5 range.
/// </summary>
public enum ROLE_TYPE
{
    PLAYER_TYPE = EntityType.Player,
    MAINROLE_TYPE = EntityType.MainRole,
    BOSS_TYPE = EntityType.Boss,
    CARRIER_TYPE = EntityType.Carrier,
    CARRIER_BIRTHPLACE = EntityType.CarrierTower,
    GOODS_TYPE = 55,
    RARE_CARRIER_TYPE = 56,
    CARRIER_BIRTHPLACE_BLUE = 57,
    CARRIER_BIRTHPLACE_RED = 58,
    CARRIER_BIRTHPLACE_RED1 = 59,
    CARRIER_BIRTHPLACE_RED2 = 60,
    CARRIER_BIRTHPLACE_RED3 = 61,
    CARRIER_BIRTHPLACE_BLUE1 = 62,
    CARRIER_BIRTHPLACE_BLUE2 = 63,
    CARRIER_BIRTHPLACE_BLUE3 = 64,
    CARRIER_BIRTHPLACE_BLUE4 = 65,
    CARRIER_BIRTHPLACE_NEUTRALITY1 = 66,
    CARRIER_BIRTHPLACE_NEUTRALITY2 = 67,
    CARRIER_BIRTHPLACE_NEUTRALITY3 = 68,
    CARRIER_BIRTHPLACE_NEUTRALITY4 = 69,
    CARRIER_BIRTHPLACE_NEUTRALITY5 = 70,
    CARRIER_BIRTHPLACE_NEUTRALITY6 = 71,
}

public enum SEntityType
{
    ENTITY_PLAYER = EntityType.Player,
}

public class EntityTypeDefine
{
    public const int EntityType_FlagTower = EntityType.FlagTower;
}
