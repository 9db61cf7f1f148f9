// Part of the stand-in for uLua (LuaInterface) over KeraLua: the raw Lua calls the wraps make.
using System;

namespace LuaInterface
{
    public class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return LuaScriptMgr.State(L).GetTop();
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)LuaScriptMgr.State(L).Type(index);
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            return LuaScriptMgr.State(L).ToNumber(index);
        }

        /// <summary>
        /// Records the error; the callback goes on to its "return 0" and the bridge raises it in
        /// Lua once the callback has returned, so no Lua error unwinds through C# code.
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            LuaScriptMgr.RaiseLater(message);
            return 0;
        }
    }
}
