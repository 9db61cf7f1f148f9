/*
 * Carries a role id and a role name as startup data for a menu.
 */
using LuaInterface;

namespace LuaEventParams
{
    class MenuStartupParam
    {
        public int roleId;
        public string name;
    }

}
