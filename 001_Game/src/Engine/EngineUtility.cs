/*
 * Namespace Engine.Utility: Log is the logger that some files alias as Debug, and EntityAttribute
 * names the attribute slots that EntityManager reads from an entity (the FIGHT_STAT numbers).
 */
namespace Engine.Utility
{
    public class Log : Logger
    {
    }

    public enum EntityAttribute
    {
        CURHP = (int)Engine.FIGHT_STAT.FIGHT_HP,
    }
}
