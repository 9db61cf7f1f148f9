/*
 * Binds AccountConfig into Lua under "AccountConfig": the shared instance, the current account,
 * the current server (GetCurrentServer, an array that reaches Lua as a table from index 1) and
 * SetSelectServer, which remembers the server chosen for the account.
 */
using System;
using LuaInterface;

public class AccountConfigWrap
{
	/// <summary>
	/// Names Lua sees on the AccountConfig table; GetClassType hands back the System.Type of
	/// AccountConfig itself.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetCurrentServer", GetCurrentServer),
		new LuaMethod("SetSelectServer", SetSelectServer),
		new LuaMethod("GetClassType", GetClassType),
	};

	/// <summary>
	/// Both fields pass null as their setter, so Lua gets only a getter for each.
	/// </summary>
	static LuaField[] fields = new LuaField[]
	{
		new LuaField("Instance", get_Instance, null),
		new LuaField("currentAccountID", get_currentAccountID, null),
	};

	static Type classType = typeof(AccountConfig);

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "AccountConfig", typeof(AccountConfig), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// The return value is how many values were pushed on the Lua stack for the caller.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, AccountConfig.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurrentServer(IntPtr L)
	{
		// The one argument is the instance itself, so Lua calls this as a method with colon
		// syntax.
		LuaScriptMgr.CheckArgsCount(L, 1);
		AccountConfig obj = (AccountConfig)LuaScriptMgr.GetNetObject(L, 1, typeof(AccountConfig));
		string[] o = obj.GetCurrentServer();
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSelectServer(IntPtr L)
	{
		// Argument 1 is the instance, argument 2 the server string.
		LuaScriptMgr.CheckArgsCount(L, 2);
		AccountConfig obj = (AccountConfig)LuaScriptMgr.GetNetObject(L, 1, typeof(AccountConfig));
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetSelectServer(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentAccountID(IntPtr L)
	{
		// Stack slot 1 holds the value being indexed.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AccountConfig obj = (AccountConfig)o;

		if (obj == null)
		{
			// A table that is not an AccountConfig lacks the member; any other value counts as
			// nil.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentAccountID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentAccountID on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.currentAccountID);
		return 1;
	}
}
