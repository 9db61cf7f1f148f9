/*
 * Binds RandomName into Lua under "RandomName": Init loads the name table, GetRandomName(sex)
 * makes a name for a new role.
 */
using System;
using LuaInterface;

/// <summary>
/// Lua calls reach the static callbacks listed in regs, and each reads its arguments from the Lua
/// stack by position and calls RandomName. Each returns the number of values it pushed: 1 for
/// GetRandomName and GetClassType, 0 for Init.
/// </summary>
public class RandomNameWrap
{
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("Init", Init),
		new LuaMethod("GetRandomName", GetRandomName),
		new LuaMethod("GetClassType", GetClassType),
	};

	static LuaField[] fields = new LuaField[]
	{
	};

	static Type classType = typeof(RandomName);

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "RandomName", typeof(RandomName), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		RandomName.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRandomName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The sex is read from stack slot 1 as a number and cast to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = RandomName.GetRandomName(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
