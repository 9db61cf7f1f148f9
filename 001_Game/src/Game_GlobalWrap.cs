/*
 * Binds Game.Global into Lua under "Game.Global": the shared instance, the server list read from
 * server.xml (serverConfig, keyed by index) and GetServerIndexById.
 */
using System;
using LuaInterface;

public class Game_GlobalWrap
{
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetServerIndexById", GetServerIndexById),
		new LuaMethod("GetClassType", GetClassType),
	};

	/// <summary>
	/// Both fields have getters only; the null setter makes them read-only from Lua.
	/// </summary>
	static LuaField[] fields = new LuaField[]
	{
		new LuaField("Instance", get_Instance, null),
		new LuaField("serverConfig", get_serverConfig, null),
	};

	static Type classType = typeof(Game.Global);

	public static void Register(IntPtr L)
	{
		// Registers the regs methods and the read-only fields under the Lua name Game.Global, with
		// object as the base type.
		LuaScriptMgr.RegisterLib(L, "Game.Global", typeof(Game.Global), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Hands Lua the System.Type of Game.Global.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, Singleton<Game.Global>.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverConfig(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, Game.Global.serverConfig);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetServerIndexById(IntPtr L)
	{
		// Lua must pass exactly two values: the Game.Global instance first, then the server id.
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game.Global obj = (Game.Global)LuaScriptMgr.GetNetObject(L, 1, typeof(Game.Global));
		// The Lua number is truncated to int before the lookup.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		uint o = obj.GetServerIndexById(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
}
