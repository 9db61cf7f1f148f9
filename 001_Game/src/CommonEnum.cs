/// <summary>
/// Shared game-wide enums for language, bit-flag operator sets, object-kind flags, progress
/// direction, weapon kinds and text colour keys.
/// </summary>
public enum LanguageType
{
    Chinese = 0,
    English = 1,
}

/// <summary>
/// Every value other than None and ALL is a single bit, so values combine with |. ALL is 63, the
/// sum 1+2+4+8+16+32 of all six.
/// </summary>
public enum MetaOp
{
    None = 0,
    Add = 1,
    Sub = 2,
    Mul = 4,
    Div = 8,
    Eq = 16,
    Neg = 32,
    ALL = 63,
}

/// <summary>
/// All is 3, that is U3dObj | NetObj.
/// </summary>
public enum ObjAmbig
{
    None = 0,
    U3dObj = 1,
    NetObj = 2,
    All = 3,
}

public enum PROGRESS_TYPE
{
    INCREASE = 0,
    DECREASE = 1,
}

public enum WeaponType
{
    MachineGun = 1,
    ShotGun = 2,
    Sniper = 3,
    Pistol = 4,
    Electric = 5,
    SoundWave = 6,
    Gatlin = 7,
    Rocket = 8,
}

/// <summary>
/// WordColorOutColor and WordColorOutString give matching members the same numbers, 100 to 113.
/// </summary>
public enum WordColorOutColor
{
    WORLD_CONTENT = 100,
    TEAM_CONTENT = 101,
    GUILD_CONTENT = 102,
    HYPER_LINK = 103,
    CHAT_EDIT = 104,
    COMMON_WORD = 105,
    SYS_BROADCAST = 106,
    INVITE_INFO = 107,
    GUILD_NAME = 108,
    NPC_NAME = 109,
    ITEM_DESC = 110,
    CHAT_PLAYER_NAME = 111,
    MY_TEAM_CONTENT = 112,
    SYSTEM_CONTENT = 113,
}

public enum WordColorOutString
{
    WOROLD_CONTENT = 100,
    TEAM_CONTENT = 101,
    GUILD_CONTENT = 102,
    HYPER_LINK = 103,
    CHAT_EDIT = 104,
    COMMON_WORD = 105,
    SYS_BROADCAST = 106,
    INVITE_INFO = 107,
    GUILD_NAME = 108,
    NPC_NAME = 109,
    ITEM_DESC = 110,
    CHAT_PLAYER_NAME = 111,
    MY_TEAM_CONTENT = 112,
    SYSTEM_CONTENT = 113,
}
