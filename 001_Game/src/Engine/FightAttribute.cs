/*
 * Engine-side names of the fight attribute slots. An entity keeps its attributes in float[26]
 * arrays indexed by the attribute ids of the role tables (RoleConst.ATTR_*); percent values travel
 * as id + 100. The damage formula factors of attrFactor_conf use the ids 1001..1004.
 */
namespace Engine
{
    /// <summary>Attribute ids as the damage settlement (SkillSettle, DamSettle) reads them.</summary>
    public enum ATTRI
    {
        ATT_MAXHP = RoleConst.ATTR_MAXHP,
        ATT_CURHP = RoleConst.ATTR_HP,
        ATT_ATT = RoleConst.ATTR_ATT,
        ATT_DEF = RoleConst.ATTR_DEF,
        ATT_CRIT = RoleConst.ATTR_CRIT,
        ATT_ARMOR = RoleConst.ATTR_ARMOR,
        ATT_POJIA = RoleConst.ATTR_POJIA,
        ATT_HIT = RoleConst.ATTR_HIT,
        ATT_POJIADAM = RoleConst.ATTR_POJIA_DAM,
        ATT_BLOCK = RoleConst.ATTR_BLOCK,
        ATT_CRITDAM = RoleConst.ATTR_CRIT_DAM_INC,
        ATT_DAMINC = RoleConst.ATTR_DAM_INC,
        ATT_DAMDEC = RoleConst.ATTR_DAM_DEC,
        ATT_PVP = RoleConst.ATTR_PVP,
        ATT_ANTIPVP = RoleConst.ATTR_ANTI_PVP,
        ATT_ADDDAM = RoleConst.ATTR_DAM_ADDITION,
        ATT_HAPVP = RoleConst.ATTR_HA_PVP,
        ATT_HAANTIPVP = RoleConst.ATTR_HA_ANTI_PVP,
        ATT_DAMAGEFACTOR1 = RoleConst.DAMAGE_FACTOR_1,
        ATT_DAMAGEFACTOR2 = RoleConst.DAMAGE_FACTOR_2,
        ATT_DAMAGEFACTOR3 = RoleConst.DAMAGE_FACTOR_3,
        ATT_DAMAGEARMORDECFACTOR = RoleConst.DAMAGE_FACTOR_ARMOR_DEC,
    }

    /// <summary>Attribute ids as EntityBase reads them for hp, armor and speed.</summary>
    public enum FIGHT_STAT
    {
        FIGHT_HP_MAX = RoleConst.ATTR_MAXHP,
        FIGHT_HP = RoleConst.ATTR_HP,
        FIGHT_SPEED = RoleConst.ATTR_SPEED,
        FIGHT_ARMOR_MAX = RoleConst.ATTR_ARMOR_MAX,
        FIGHT_ARMOR = RoleConst.ATTR_ARMOR,
    }
}
