/*
 * Binds the login reply (Proto_S2C_Login_Login, 258) into Lua under "Proto_S2C_Login_Login": the
 * account's role list.
 */
using System;
using LuaInterface;

/// <summary>
/// Lua reads of login_info go to get_login_info, which takes the record from stack slot 1 and
/// pushes its login_info object. regs offers only GetClassType, which pushes the C# type.
/// </summary>
public class Proto_S2C_Login_LoginWrap
{
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetClassType", GetClassType),
	};

	static LuaField[] fields = new LuaField[]
	{
		new LuaField("login_info", get_login_info, null),
	};

	static Type classType = typeof(Proto_S2C_Login_Login);

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "Proto_S2C_Login_Login", typeof(Proto_S2C_Login_Login), regs, fields, typeof(ProtoBase));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_login_info(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Proto_S2C_Login_Login obj = (Proto_S2C_Login_Login)o;

		// A nil or unresolved receiver raises a Lua error, and luaL_error does not return, so
		// obj.login_info is read only when obj is set.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name login_info");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index login_info on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.login_info);
		return 1;
	}
}
