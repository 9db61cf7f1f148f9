/*
 * Binds the login requests of ProtoRequest into Lua under "ProtoRequest": LoginPlatform,
 * CreateRole and SelectRole, all static.
 */
using System;
using LuaInterface;

/// <summary>
/// Each entry of regs pairs a Lua-visible name with a static callback, and Register installs them
/// with an empty field table and object as the base type. Each callback reads its arguments from
/// the Lua stack by position, calls the matching ProtoRequest method, and returns how many values
/// it pushed back.
/// </summary>
public class ProtoRequestWrap
{
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("LoginPlatform", LoginPlatform),
		new LuaMethod("CreateRole", CreateRole),
		new LuaMethod("SelectRole", SelectRole),
		new LuaMethod("GetClassType", GetClassType),
	};

	static LuaField[] fields = new LuaField[]
	{
	};

	static Type classType = typeof(ProtoRequest);

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "ProtoRequest", typeof(ProtoRequest), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginPlatform(IntPtr L)
	{
		// LoginPlatform takes nothing and pushes nothing, hence the 0 returned below.
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtoRequest.LoginPlatform();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateRole(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Arguments are read by stack position 1 to 3 in Lua call order, and the second is
		// narrowed to sbyte before the call.
		sbyte arg1 = (sbyte)LuaScriptMgr.GetNumber(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		ProtoRequest.CreateRole(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SelectRole(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		ProtoRequest.SelectRole(arg0);
		return 0;
	}
}
