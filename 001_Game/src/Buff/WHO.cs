/*
 * Which entity of a buff event a buff leaf acts on (BuffEventContext.Who). The leaves pass the
 * numbers directly: 1 is the caster (技能释放者), 2 the buff's owner (技能目标), 3 the entity that
 * set the event off (the one hit, or the one hitting, in SkillSettle's Hit/Hited events).
 */
namespace Buff
{
    public enum WHO
    {
        CASTER = 1,
        OWNER = 2,
        TRIGGER = 3,
    }
}
