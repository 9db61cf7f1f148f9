/*
 * Binds LoginModel into Lua under "LoginModel": LoginSwitchPlatform, which opens the platform's
 * login (LoginForPlatform's account box off the devices), the result of the last role creation,
 * and the chosen server's id and name that the enter-game report sends.
 */
using System;
using LuaInterface;

/// <summary>
/// Each static function is a Lua C function: it reads its arguments from the Lua stack at L and
/// returns how many results it pushed. Register hands the method table and the field table to
/// LuaScriptMgr.RegisterLib, naming BaseModel as the base type. Field getters take the LoginModel
/// from stack slot 1 and push one value. Setters take the object from slot 1 and the new value from
/// slot 3.
/// </summary>
public class LoginModelWrap
{
	/// <summary>
	/// Methods that Lua can call on a LoginModel, each pairing a Lua name with the function that
	/// serves it.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("LoginSwitchPlatform", LoginSwitchPlatform),
		new LuaMethod("GetClassType", GetClassType),
	};

	/// <summary>
	/// Each field pairs a getter and a setter. createRoleResult has a null setter, so Lua can read
	/// it but cannot assign it.
	/// </summary>
	static LuaField[] fields = new LuaField[]
	{
		new LuaField("createRoleResult", get_createRoleResult, null),
		new LuaField("serverId", get_serverId, set_serverId),
		new LuaField("serverName", get_serverName, set_serverName),
	};

	/// <summary>
	/// Kept so that GetClassType can push the same Type object on every call.
	/// </summary>
	static Type classType = typeof(LoginModel);

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "LoginModel", typeof(LoginModel), regs, fields, typeof(BaseModel));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the System.Type itself, which is the one result.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginSwitchPlatform(IntPtr L)
	{
		// Requires exactly one argument: the LoginModel instance, as passed by a colon call in
		// Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		LoginModel obj = (LoginModel)LuaScriptMgr.GetNetObject(L, 1, typeof(LoginModel));
		obj.LoginSwitchPlatform();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_createRoleResult(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LoginModel obj = (LoginModel)o;

		// A null obj means slot 1 holds no LoginModel. A table gets the "unknown member" error,
		// and anything else gets the nil-index error. luaL_error does not return, so the push
		// below never runs with a null obj.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name createRoleResult");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index createRoleResult on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.createRoleResult);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LoginModel obj = (LoginModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name serverId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index serverId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.serverId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_serverId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LoginModel obj = (LoginModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name serverId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index serverId on a nil value");
			}
		}

		// Slot 3 holds the assigned value, after the object and the key, and it is read as a
		// string.
		obj.serverId = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LoginModel obj = (LoginModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name serverName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index serverName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.serverName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_serverName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LoginModel obj = (LoginModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name serverName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index serverName on a nil value");
			}
		}

		// Same layout as set_serverId: the value comes from slot 3 and is read as a string.
		obj.serverName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
}
