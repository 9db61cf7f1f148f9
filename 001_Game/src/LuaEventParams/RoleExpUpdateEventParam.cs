/*
 * Reports an experience change, with the old and new experience and the old and new level side by
 * side.
 */
using LuaInterface;

namespace LuaEventParams
{
    internal class RoleExpUpdateEventParam
    {
        public int oldExp;
        public int newExp;
        public int oldLv;
        public int newLv;
    }
}
