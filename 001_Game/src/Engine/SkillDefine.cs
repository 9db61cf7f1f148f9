/*
 * Constants of the skill runtime that the entities and the damage settlement use. EHitType is the
 * hit result that SkillSettle builds and EntityBase.ChangeHpHud shows; its flags are the
 * TYPE_SKILL_SETTLE values. ESKILLTYPE names the skill types that deny lists hold besides the
 * skillType numbers of skillcfg: ESKT_BASIS (-1) denies every skill, and moving too.
 */
namespace Engine
{
    public enum EHitType
    {
        NORMAL = TYPE_SKILL_SETTLE.NONE,
        BLOCK = TYPE_SKILL_SETTLE.BLOCK,
        CRICTICAL = TYPE_SKILL_SETTLE.CRIT,
        PIJIA = TYPE_SKILL_SETTLE.POJI,
    }

    public enum ESKILLTYPE
    {
        ESKT_BASIS = -1,
    }
}
