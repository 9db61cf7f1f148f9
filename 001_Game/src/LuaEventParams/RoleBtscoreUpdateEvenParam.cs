/*
 * Carries the old and new integer values of a score for an update event.
 */
using LuaInterface;

namespace LuaEventParams
{
    class RoleBtscoreUpdateEvenParam
    {
        public int oldValue;
        public int newValue;
    }
}
