/*
 * Reports a money change by id, with old and new values and an op code that defaults to 0.
 */
using LuaInterface;

namespace LuaEventParams
{
    internal class RoleMoneyUpdateEventParam
    {
        public int id;
        public int oldValue;
        public int newValue;
        public int op = 0;
    }
}
