/*
 * The names that entities, buffs and the battle UI give to the attribute slots. There is one slot
 * space: the attribute ids of the role tables, RoleConst.ATTR_* (1 max hp .. 25), which index the
 * float[26] attribute arrays of EntityBase. Every name below is one of those ids; the monster table
 * columns map onto them as SceneFight.On_S2C_Scene_Skill_impact fills them (antiblock = 11,
 * poji = 9, damadd = 21).
 */

/// <summary>Attribute ids of the monster/scene object protocol.</summary>
public enum Proto_obj_attr
{
    obj_attr_maxHp = RoleConst.ATTR_MAXHP,
    obj_attr_hp = RoleConst.ATTR_HP,
    obj_attr_att = RoleConst.ATTR_ATT,
    obj_attr_def = RoleConst.ATTR_DEF,
    obj_attr_crit = RoleConst.ATTR_CRIT,
    obj_attr_moveSpd = RoleConst.ATTR_SPEED,
    obj_attr_shieldVal = RoleConst.ATTR_ARMOR_MAX,
    obj_attr_curShiedVal = RoleConst.ATTR_ARMOR,
    obj_attr_cri = RoleConst.ATTR_POJIA,
    obj_attr_anticri = RoleConst.ATTR_ANTI_POJI,
    obj_attr_antiblock = RoleConst.ATTR_HIT,
    obj_attr_block = RoleConst.ATTR_BLOCK,
    obj_attr_anticrit = RoleConst.ATTR_ANTI_CRIT,
    obj_attr_damageIncrease = RoleConst.ATTR_DAM_INC,
    obj_attr_damageDecrease = RoleConst.ATTR_DAM_DEC,
    obj_attr_pendamrate = RoleConst.ATTR_DAM_ADDITION,
}

public class FightConst
{
    public enum AttrType
    {
        MAX_HP = RoleConst.ATTR_MAXHP,
        CURRENT_HP = RoleConst.ATTR_HP,
        ATTACK = RoleConst.ATTR_ATT,
        DEFENSE = RoleConst.ATTR_DEF,
        SPEED = RoleConst.ATTR_SPEED,
        ARMOR = RoleConst.ATTR_ARMOR_MAX,
        CURRENT_ARMOR = RoleConst.ATTR_ARMOR,
    }

    /// <summary>
    /// weapon_conf weaponType values. The two-handed gun is the one EntityPlayer hangs a second
    /// copy of in the left hand, i.e. the pistol pair.
    /// </summary>
    public enum WeaponType
    {
        TWO_HANDED_GUN = global::WeaponType.Pistol,
    }
}

/// <summary>
/// Attribute ids as the main role reads them from RoleModel. ROLE_ATTR_AP .. ROLE_ATTR_MAG_RES_PER
/// is the whole table range that InitRoleAttrs copies, 1 .. RoleConst.COUNT_ATTR.
/// </summary>
public class RoleAttribute
{
    public const int ROLE_ATTR_AP = RoleConst.ATTR_MAXHP;
    public const int ROLE_ATTR_ORI_HP = RoleConst.ATTR_MAXHP;
    public const int ROLE_ATTR_HP = RoleConst.ATTR_HP;
    public const int ROLE_ATTR_SPEED = RoleConst.ATTR_SPEED;
    public const int ROLE_ATTR_RESISTANCE_PER = RoleConst.ATTR_ARMOR_MAX;
    public const int ROLE_ATTR_RESISTANCE = RoleConst.ATTR_ARMOR;
    public const int ROLE_ATTR_MAG_RES_PER = RoleConst.COUNT_ATTR;
}

public enum eAttributeType
{
    MaxHP = RoleConst.ATTR_MAXHP,
    HP = RoleConst.ATTR_HP,
    ATT = RoleConst.ATTR_ATT,
    GUARD = RoleConst.ATTR_DEF,
    MotionSpeed = RoleConst.ATTR_SPEED,
}

/// <summary>
/// Attribute ids of the buff actions and the role UI. Mana, MaxMana, MagicADPower, POWPractical,
/// SkillCDRate and AttackSpeed have no slot in this game's tables; they take numbers past the last
/// slot, so no table id matches them and the attribute arrays ignore them.
/// </summary>
public enum enAttributeType
{
    MaxHp = RoleConst.ATTR_MAXHP,
    MaxHealth = RoleConst.ATTR_MAXHP,
    Hp = RoleConst.ATTR_HP,
    Health = RoleConst.ATTR_HP,
    Speed = RoleConst.ATTR_SPEED,
    MaxArmor = RoleConst.ATTR_ARMOR_MAX,
    Armor = RoleConst.ATTR_ARMOR,
    Mana = RoleConst.COUNT_ATTR + 1,
    MaxMana = RoleConst.COUNT_ATTR + 2,
    MagicADPower = RoleConst.COUNT_ATTR + 3,
    POWPractical = RoleConst.COUNT_ATTR + 4,
    SkillCDRate = RoleConst.COUNT_ATTR + 5,
    AttackSpeed = RoleConst.COUNT_ATTR + 6,
}

/// <summary>
/// The 5v5 panel's names: it fills a teammate's hp bar and alive/dead sign from Shield/MaxShield,
/// and a 5v5 role rides a carrier whose life is kept in the hp slots (EntityPlayer.InitCarrierAttrs).
/// </summary>
public enum eRoleAttr
{
    MaxShield = RoleConst.ATTR_MAXHP,
    Shield = RoleConst.ATTR_HP,
}

public class AttributeType
{
    public const int HP = RoleConst.ATTR_HP;
}

public class InnerAttrType
{
    public const int HP = RoleConst.ATTR_HP;
}

/// <summary>
/// o_invin: the invincibility value, kept in slot 0 of the attribute arrays, the one slot that no
/// table attribute (1..25) fills. BuffMgr lets no clearable buff in while it is above 0.
/// </summary>
public enum OType
{
    o_invin = 0,
}
