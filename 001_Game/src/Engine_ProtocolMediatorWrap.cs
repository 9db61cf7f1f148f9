/*
 * Binds Engine.ProtocolMediator into Lua. Register installs the method table regs and the field
 * table fields under the name "Engine.ProtocolMediator". Each static callback reads its arguments
 * off the Lua stack, calls the matching C# member, and returns how many values it pushed. The
 * instance methods expect the mediator itself in stack slot 1, so Lua calls them with colon
 * syntax.
 */
using System;
using LuaInterface;

public class Engine_ProtocolMediatorWrap
{
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateEngine_ProtocolMediator(IntPtr L)
	{
		// New only builds an object when called with no arguments; any other count raises a Lua
		// error instead.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			Engine.ProtocolMediator obj = new Engine.ProtocolMediator();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}		
		
		LuaDLL.luaL_error(L, "invalid arguments to method: Engine.ProtocolMediator.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "Engine.ProtocolMediator", typeof(Engine.ProtocolMediator), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, Engine.ProtocolMediator.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		Engine.ProtocolMediator o = Engine.ProtocolMediator.GetInstance();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddCmdListener(IntPtr L)
	{
		// Exactly three slots are required: the mediator, the command number and a C#
		// CALL_BACK_FUNC delegate. Passing a plain Lua function here is wrong; that goes through
		// AddCmdListenerLua.
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.ProtocolMediator obj = (Engine.ProtocolMediator)LuaScriptMgr.GetNetObject(L, 1, typeof(Engine.ProtocolMediator));
		// Lua numbers arrive as doubles, and the cast truncates toward zero, so passing 12.9
		// registers command 12.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		Engine.ProtocolMediator.CALL_BACK_FUNC arg1 = (Engine.ProtocolMediator.CALL_BACK_FUNC)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.ProtocolMediator.CALL_BACK_FUNC));
		obj.AddCmdListener(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddCmdListenerLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.ProtocolMediator obj = (Engine.ProtocolMediator)LuaScriptMgr.GetNetObject(L, 1, typeof(Engine.ProtocolMediator));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 3);
		obj.AddCmdListenerLua(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveCmdListener(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.ProtocolMediator obj = (Engine.ProtocolMediator)LuaScriptMgr.GetNetObject(L, 1, typeof(Engine.ProtocolMediator));
		// The command number is truncated the same way as in AddCmdListener, so it must match the
		// number used when registering.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.RemoveCmdListener(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DispatchCmdEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.ProtocolMediator obj = (Engine.ProtocolMediator)LuaScriptMgr.GetNetObject(L, 1, typeof(Engine.ProtocolMediator));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The third slot must hold a C# ProtoBase object (or a subtype), not a Lua table.
		ProtoBase arg1 = (ProtoBase)LuaScriptMgr.GetNetObject(L, 3, typeof(ProtoBase));
		obj.DispatchCmdEvent(arg0, arg1);
		return 0;
	}

	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetInstance", GetInstance),
		new LuaMethod("AddCmdListener", AddCmdListener),
		new LuaMethod("AddCmdListenerLua", AddCmdListenerLua),
		new LuaMethod("RemoveCmdListener", RemoveCmdListener),
		new LuaMethod("DispatchCmdEvent", DispatchCmdEvent),
		new LuaMethod("New", _CreateEngine_ProtocolMediator),
		new LuaMethod("GetClassType", GetClassType),
	};

	static LuaField[] fields = new LuaField[]
	{
		new LuaField("Instance", get_Instance, null),
	};

	/// <summary>
	/// GetClassType pushes this Type object to Lua.
	/// </summary>
	static Type classType = typeof(Engine.ProtocolMediator);
}
