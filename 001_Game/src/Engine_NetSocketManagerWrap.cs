/*
 * Binds Engine.NetSocketManager into Lua under "Engine.NetSocketManager": the shared instance and
 * ConnectSocket, which the login script calls with the chosen server's address.
 */
using System;
using LuaInterface;

/// <summary>
/// Each static callback reads its arguments from the Lua stack by index, calls the C# member,
/// pushes any result and returns how many values it pushed; Register hands the method table regs
/// and the Instance getter in fields to LuaScriptMgr.RegisterLib, naming Engine.EventDispatcher as
/// the base type.
/// </summary>
public class Engine_NetSocketManagerWrap
{
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetInstance", GetInstance),
		new LuaMethod("ConnectSocket", ConnectSocket),
		new LuaMethod("GetClassType", GetClassType),
	};

	static LuaField[] fields = new LuaField[]
	{
		new LuaField("Instance", get_Instance, null),
	};

	static Type classType = typeof(Engine.NetSocketManager);

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "Engine.NetSocketManager", typeof(Engine.NetSocketManager), regs, fields, typeof(Engine.EventDispatcher));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, Engine.NetSocketManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		Engine.NetSocketManager o = Engine.NetSocketManager.GetInstance();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConnectSocket(IntPtr L)
	{
		// Index 1 is the instance, so a script's colon call obj:ConnectSocket(host, port) supplies
		// the three values checked here.
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.NetSocketManager obj = (Engine.NetSocketManager)LuaScriptMgr.GetNetObject(L, 1, typeof(Engine.NetSocketManager));
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// A Lua number arrives as a double and the cast truncates it, so 8080.9 becomes port 8080.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.ConnectSocket(arg0, arg1);
		return 0;
	}
}
