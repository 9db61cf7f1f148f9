/*
 * Binds the server list's dictionary (Dictionary<uint, ServerConfig>, keyed by the server's index)
 * into Lua: Count, ContainsKey and get_Item.
 */
using System;
using LuaInterface;

public class System_Collections_Generic_Dictionary_uint_ServerConfigWrap
{
	/// <summary>
	/// Lua sees only lookups here: ContainsKey and get_Item as methods and Count as a read-only
	/// field; nothing adds, removes or enumerates entries.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("ContainsKey", ContainsKey),
		new LuaMethod("get_Item", get_Item),
		new LuaMethod("GetClassType", GetClassType),
	};

	static LuaField[] fields = new LuaField[]
	{
		new LuaField("Count", get_Count, null),
	};

	static Type classType = typeof(System.Collections.Generic.Dictionary<uint, ServerConfig>);

	public static void Register(IntPtr L)
	{
		// Registered under System.Collections.Generic.Dictionary_uint_ServerConfig, with the
		// generic arguments joined by underscores.
		LuaScriptMgr.RegisterLib(L, "System.Collections.Generic.Dictionary_uint_ServerConfig", typeof(System.Collections.Generic.Dictionary<uint, ServerConfig>), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ContainsKey(IntPtr L)
	{
		// Expects two arguments: the dictionary in slot 1, which method-call syntax passes, and
		// the key in slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.Collections.Generic.Dictionary<uint, ServerConfig> obj = (System.Collections.Generic.Dictionary<uint, ServerConfig>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.Dictionary<uint, ServerConfig>));
		// Lua hands the key over as a number, and the cast to uint drops any fraction, so a key of
		// 3.7 looks up entry 3.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj.ContainsKey(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Item(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.Collections.Generic.Dictionary<uint, ServerConfig> obj = (System.Collections.Generic.Dictionary<uint, ServerConfig>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.Dictionary<uint, ServerConfig>));
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		// The indexer throws KeyNotFoundException for a missing key, so Lua should check
		// ContainsKey first.
		ServerConfig o = obj[arg0];
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Count(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		System.Collections.Generic.Dictionary<uint, ServerConfig> obj = (System.Collections.Generic.Dictionary<uint, ServerConfig>)o;

		// A null here means slot 1 was not a dictionary; the error text says whether a table or
		// some other value was indexed.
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

		LuaScriptMgr.Push(L, obj.Count);
		return 1;
	}
}
