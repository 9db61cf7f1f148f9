/*
 * Entity control states (ETB status) and the small state/camp/monster constants EntityBase tests.
 * An ETB status number is also a priority: EntityBase.PickETBStatus falls back to the highest one
 * still set. The logic status buffs hand their BuffLogicType number to SetETBStatus, so each status
 * a buff sets has the number of that buff type: 后摇 50 .. 死亡 56 as ENTITY_SM_STATUS has them,
 * bound and floating as BuffLogicType has them.
 */

public class ETB
{
    public enum ETBStatus
    {
        ETBS_NORMAL = 0,
        ETBS_INTERACTION = 47,                  //交互中, set by no buff
        ETBS_HOUYANG = ENTITY_SM_STATUS.HouYang,
        ETBS_FAINT = ENTITY_SM_STATUS.HIT_RECOVER,  //硬直
        ETBS_HITBACK = ENTITY_SM_STATUS.HIT_BACK,
        ETBS_HITDOWN = ENTITY_SM_STATUS.HIT_DOWN,
        ETBS_HITFLY = ENTITY_SM_STATUS.HIT_FLY,
        ETBS_DIZZY = ENTITY_SM_STATUS.DIZZY,
        ETBS_DEAD = ENTITY_SM_STATUS.DIE,
        ETBS_NO_MOVE = (int)Buff.BuffLogicType.DAMAGE_SET_STATUS_ETB_BOUND,     //定身: no reaction of its own
        ETBS_FLOATING = (int)Buff.BuffLogicType.DAMAGE_SET_STATUS_ETB_FLOATING,
    }
}

/// <summary>States a new entity starts in: a boss is in 霸体 (BATI) until its shield breaks.</summary>
public class NEW_ENTITY_STATUS
{
    public const int NES_NONE = (int)ETB.ETBStatus.ETBS_NORMAL;
    public const int NES_BOSS = (int)Buff.BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI;
}

public enum ETBTYPE
{
    STA_CANBEATTACKED = (int)ETB.ETBStatus.ETBS_NORMAL,
}

/// <summary>The two forces of a fight: the role's own force is 11 (RoleModel), the other 12.</summary>
public enum ROLE_CAMP
{
    PLAYER_CAMP = 11,
    ENENMY_CAMP = 12,
}

/// <summary>
/// MonsterVo.mtype2 values of the bosses. The table comment lists 1..4 for the other monsters
/// (对话怪, 接近对话怪, 接近战斗怪, 主动怪), so the boss kinds follow from 10.
/// </summary>
public enum MONSTER_TYPE2
{
    MONSTER_TYPE2_BOSS = 10,
    MONSTER_TYPE2_BOSS_MINI = 11,
    MONSTER_TYPE2_BOSS_TENDER = 12,
}
