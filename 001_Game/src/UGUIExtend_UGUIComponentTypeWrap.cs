/*
 * Exposes the UGUIComponentType enum to Lua as a library table named UGUIExtend.UGUIComponentType.
 * Register passes the enums table to LuaScriptMgr.RegisterLib along with the enum's type. Each
 * entry pairs a member name with a callback that pushes that member, and IntToEnum turns a plain
 * number into the enum. Every callback pushes one value and returns 1, the number of results Lua
 * receives.
 */
using LuaInterface;
using System;
using UnityEngine;
using UGUIExtend;

public class UGUIExtend_UGUIComponentTypeWrap
{
	/// <summary>
	/// Run this against the Lua state before scripts read these names. The values it exposes are
	/// the kind UtilsForLua.AddListenerForCP reads as its third argument.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "UGUIExtend.UGUIComponentType", typeof(UGUIExtend.UGUIComponentType), enums);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBUTTON(IntPtr L)
	{
		LuaScriptMgr.Push(L, UGUIExtend.UGUIComponentType.BUTTON);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBUTTONWRAPPER(IntPtr L)
	{
		LuaScriptMgr.Push(L, UGUIExtend.UGUIComponentType.BUTTONWRAPPER);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSLIDER(IntPtr L)
	{
		LuaScriptMgr.Push(L, UGUIExtend.UGUIComponentType.SLIDER);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSCROLLBAR(IntPtr L)
	{
		LuaScriptMgr.Push(L, UGUIExtend.UGUIComponentType.SCROLLBAR);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSCROLLRECT(IntPtr L)
	{
		LuaScriptMgr.Push(L, UGUIExtend.UGUIComponentType.SCROLLRECT);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTOGGLE(IntPtr L)
	{
		LuaScriptMgr.Push(L, UGUIExtend.UGUIComponentType.TOGGLE);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetINPUTFIELD(IntPtr L)
	{
		LuaScriptMgr.Push(L, UGUIExtend.UGUIComponentType.INPUTFIELD);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDEFAULT(IntPtr L)
	{
		LuaScriptMgr.Push(L, UGUIExtend.UGUIComponentType.DEFAULT);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// The Lua number is truncated toward zero, so 2.9 becomes 2. The enum cast does no range
		// check, so a number that matches no member still yields an enum value, just one without a
		// name.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		UGUIExtend.UGUIComponentType o = (UGUIExtend.UGUIComponentType)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Scripts use these strings as keys. A new enum member needs both a getter above and an entry
	/// here before Lua can see it.
	/// </summary>
	static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("BUTTON", GetBUTTON),
		new LuaMethod("BUTTONWRAPPER", GetBUTTONWRAPPER),
		new LuaMethod("SLIDER", GetSLIDER),
		new LuaMethod("SCROLLBAR", GetSCROLLBAR),
		new LuaMethod("SCROLLRECT", GetSCROLLRECT),
		new LuaMethod("TOGGLE", GetTOGGLE),
		new LuaMethod("INPUTFIELD", GetINPUTFIELD),
		new LuaMethod("DEFAULT", GetDEFAULT),
		new LuaMethod("IntToEnum", IntToEnum),
	};
}
