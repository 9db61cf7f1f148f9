/*
 * What happens when a buff meets a living buff of the same bufftype (BuffVo.resettype of the old
 * one, read in ObjBuffMgr.AddBuff): NOTHING keeps the old buff and drops the new one; TRY_DONOW
 * replaces it unless the old one has the higher priority. Any other value (0 when the table
 * leaves it empty) replaces the old buff at once.
 */
namespace Buff
{
    public enum BuffResetType
    {
        NOTHING = 1,
        TRY_DONOW = 2,
    }
}
