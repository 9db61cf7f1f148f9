/*
 * The buff logic types: BuffVo.btid names one of them, and BuffMgr creates the Buff_* class
 * registered for it. The logic status buffs lie strictly between DAMAGE_SET_BEGIN and
 * DAMAGE_SET_END (BuffMgr.IsLogicStatusBuff). Their numbers are the entity's ETB status numbers,
 * because Action_UpdateETBStatus hands them on to EntityBase.SetETBStatus; they follow
 * ENTITY_SM_STATUS where it has them (50 后摇 .. 55 眩晕, 56 死亡). SkillSettle builds the
 * position parameter of btid 58 from the victim's position (the floating buff) and of btid 104
 * from the skill's source position (the gravity buff's pull point).
 */
namespace Buff
{
    public enum BuffLogicType
    {
        //数值类
        UPDATE_ATTRIBUTE_MAXHP = 1,
        UPDATE_ATTRIBUTE_ATT = 2,
        UPDATE_ATTRIBUTE_DEF = 3,
        UPDATE_ATTRIBUTE_CRIT = 4,
        UPDATE_ATTRIBUTE_SPEED = 5,

        //timer buff
        UPDATE_ATTRIBUTE_HP_ONTIMER = 10,
        UPDATE_ATTRIBUTE_ARMOR_ONTIMER = 11,
        TOUCH_STORY_DISREPORT_ONTIMER = 12,

        //正向 (the owner hits)
        USESKILL_ON_TARGET_AROUND = 20,
        SETTLE_EVENT_HIT_VAMPIRE = 21,
        SETTLE_EVENT_HIT_AMPLIFYDAMAGE = 22,

        //反向 (the owner is hit)
        SETTLE_EVENT_HITED_REDUCEDAMAGE = 30,
        SETTLE_EVENT_HITED_COUNTER = 31,

        //buff状态机: logic status buffs = ETB status numbers
        DAMAGE_SET_BEGIN = 48,
        DAMAGE_SET_STATUS_ETB_BATI = 49,
        DAMAGE_SET_STATUS_ETB_HOUYANG = ENTITY_SM_STATUS.HouYang,
        DAMAGE_SET_STATUS_ETB_HIT_RECOVER = ENTITY_SM_STATUS.HIT_RECOVER,
        DAMAGE_SET_STATUS_ETB_HIT_BACK = ENTITY_SM_STATUS.HIT_BACK,
        DAMAGE_SET_STATUS_ETB_HIT_DOWN = ENTITY_SM_STATUS.HIT_DOWN,
        DAMAGE_SET_STATUS_ETB_HIT_FLY = ENTITY_SM_STATUS.HIT_FLY,
        DAMAGE_SET_STATUS_ETB_DIZZY = ENTITY_SM_STATUS.DIZZY,
        DAMAGE_SET_STATUS_LOGICSTOP = ENTITY_SM_STATUS.DIE,
        DAMAGE_SET_STATUS_ETB_BOUND = 57,
        DAMAGE_SET_STATUS_ETB_FLOATING = 58,
        DAMAGE_SET_END = 59,

        //buff逻辑机
        DAMAGE_SET_STATUS_SHOT_SKILL_SPREAD = 100,
        DAMAGE_SET_STATUS_DENY_SKILLTYPE = 101,
        DAMAGE_SET_STATUS_DEATH_CLOCK = 102,
        DAMAGE_SET_STATUS_GOD = 103,
        DAMAGE_SET_STATUS_GRAVITY = 104,
        DAMAGE_SET_STATUS_AI = 105,
        DAMAGE_SET_STATUS_CAMP = 106,
        DAMAGE_SET_STATUS_SLAVE = 107,
        DAMAGE_SET_STATUS_MARK = 108,
        DAMAGE_SET_STATUS_INVIS = 109,
        DAMAGE_SET_STATUS_FASTLOADER = 110,
        DAMAGE_SET_STATUS_SHADOWBLUR = 111,
    }

    /// <summary>
    /// Older names of three logic types that EntityBase.CanAddLogicType still tests for bosses.
    /// No buff class in BuffMgr is registered under them, so they keep numbers of their own.
    /// </summary>
    public enum BUFF_LOGIC_TYPE
    {
        BUFF_LOGIC_TYPE_GROWUP = 200,
        BUFF_LOGIC_TYPE_TENDER = 201,
        BUFF_LOGIC_TYPE_BIRD = 202,
    }
}
