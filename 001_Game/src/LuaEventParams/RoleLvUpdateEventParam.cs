/*
 * Carries the old and new level values for a level change event.
 */
using LuaInterface;

namespace LuaEventParams
{
    class RoleLvUpdateEventParam
    {
        public int oldLv;
        public int newLv;
    }
}
