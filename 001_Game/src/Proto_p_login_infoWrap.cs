/*
 * Binds one role of the login reply's list (Proto_p_login_info) into Lua under
 * "Proto_p_login_info": its id and name, read-only.
 */
using System;
using LuaInterface;

/// <summary>
/// Each field read runs a getter that fetches the record at stack slot 1, checks it and pushes one
/// value, returning 1 for that single result. The fields have null setters, so Lua can read them
/// but has no setter to call.
/// </summary>
public class Proto_p_login_infoWrap
{
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetClassType", GetClassType),
	};

	static LuaField[] fields = new LuaField[]
	{
		new LuaField("roleId", get_roleId, null),
		new LuaField("roleName", get_roleName, null),
	};

	/// <summary>
	/// classType is the C# type of the record, which GetClassType hands to Lua.
	/// </summary>
	static Type classType = typeof(Proto_p_login_info);

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "Proto_p_login_info", typeof(Proto_p_login_info), regs, fields, typeof(ProtoBase));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_roleId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Proto_p_login_info obj = (Proto_p_login_info)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A table in slot 1 is a Lua object without this member and anything else counts as
			// nil; this only picks the error text, and luaL_error does not return.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name roleId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index roleId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.roleId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_roleName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Proto_p_login_info obj = (Proto_p_login_info)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name roleName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index roleName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.roleName);
		return 1;
	}
}
