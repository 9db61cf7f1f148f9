/*
 * Binds the role list of the login reply (List<Proto_p_login_info>) into Lua: Count and get_Item.
 */
using System;
using LuaInterface;

public class System_Collections_Generic_List_Proto_p_login_infoWrap
{
	/// <summary>
	/// Lua reads the role list only through get_Item and the Count field; it cannot change the
	/// list.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("get_Item", get_Item),
		new LuaMethod("GetClassType", GetClassType),
	};

	static LuaField[] fields = new LuaField[]
	{
		new LuaField("Count", get_Count, null),
	};

	static Type classType = typeof(System.Collections.Generic.List<Proto_p_login_info>);

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "System.Collections.Generic.List_Proto_p_login_info", typeof(System.Collections.Generic.List<Proto_p_login_info>), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Item(IntPtr L)
	{
		// Expects two arguments: the list in slot 1 and the index in slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.Collections.Generic.List<Proto_p_login_info> obj = (System.Collections.Generic.List<Proto_p_login_info>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.List<Proto_p_login_info>));
		// The index is C#'s zero-based one, not Lua's one-based: the first role is get_Item(list,
		// 0) and the last is Count - 1. Any fraction is cut off, so 1.9 reads index 1.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// An index outside 0 to Count - 1 makes the List indexer throw
		// ArgumentOutOfRangeException.
		Proto_p_login_info o = obj[arg0];
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Count(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		System.Collections.Generic.List<Proto_p_login_info> obj = (System.Collections.Generic.List<Proto_p_login_info>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Count");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Count on a nil value");
			}
		}

		// Count is pushed as the number of roles; an empty list gives 0.
		LuaScriptMgr.Push(L, obj.Count);
		return 1;
	}
}
