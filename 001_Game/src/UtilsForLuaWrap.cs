/*
 * Registers the static helpers of UtilsForLua as a Lua library called UtilsForLua, with one
 * callback per entry of regs. Each callback reads its arguments from the Lua stack by position,
 * starting at index 1, and converts them to the .NET types the helper takes. It then calls the
 * helper, pushes any result, and returns how many values it left for Lua, so void helpers return
 * 0. Most callbacks demand an exact argument count first, while GetComponent and SetParent pick an
 * overload by testing argument types. Objects such as the StringBuilder from numberToArray reach
 * Lua as .NET references, so scripts can pass them back into later calls like SetBattleValue.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UtilsForLuaWrap
{
	/// <summary>
	/// Bound as New in regs, so calling UtilsForLua.New from Lua always raises this error. The
	/// class is reached only through its static functions.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUtilsForLua(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UtilsForLua class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Must run with the Lua state before any script calls these functions. Reading regs here
	/// initializes the class's static fields, including classType, so GetClassType never finds it
	/// unset.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "UtilsForLua", regs);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitUGUITools(IntPtr L)
	{
		// Exactly zero arguments are accepted, so a script that passes extra values gets an error
		// instead of having them ignored.
		LuaScriptMgr.CheckArgsCount(L, 0);
		UtilsForLua.InitUGUITools();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The component kind arrives as a name string, not a Type, and the helper resolves it from
		// that name.
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Component o = UtilsForLua.AddComponent(arg0,arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetComponent(IntPtr L)
	{
		// Counts the arguments so the type tests below run only when exactly two values were
		// passed.
		int count = LuaDLL.lua_gettop(L);

		// The Component overload is tried first. A GameObject is not a Component, so it fails this
		// test and falls through to the next branch; both branches push one result.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(UnityEngine.Component), typeof(string)))
		{
			UnityEngine.Component arg0 = (UnityEngine.Component)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Component));
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Component o = UtilsForLua.GetComponent(arg0,arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(UnityEngine.GameObject), typeof(string)))
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Component o = UtilsForLua.GetComponent(arg0,arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			// Reached for any other count or pairing, for example a number in position 1 or three
			// arguments.
			LuaDLL.luaL_error(L, "invalid arguments to method: UtilsForLua.GetComponent");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUICanvasCameraToRenderingAgent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UtilsForLua.SetUICanvasCameraToRenderingAgent(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The second argument is read as a boolean and passed through unchanged.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		UtilsForLua.SetActive(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParent(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Both arguments must be the same kind, either two Transforms or two GameObjects. A
		// Transform paired with a GameObject matches neither test and ends in the error below.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(UnityEngine.Transform), typeof(UnityEngine.Transform)))
		{
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
			UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
			UtilsForLua.SetParent(arg0,arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(UnityEngine.GameObject), typeof(UnityEngine.GameObject)))
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
			UtilsForLua.SetParent(arg0,arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UtilsForLua.SetParent");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParents(IntPtr L)
	{
		// Unlike SetParent, this accepts only a pair of GameObjects and has no overload test.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		UtilsForLua.SetParents(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChildObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The child is looked up by a string and the GameObject the helper returns is pushed as
		// the single result.
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.GameObject o = UtilsForLua.GetChildObject(arg0,arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Play and Pause each take exactly one ParticleSystem and push nothing back.
		UnityEngine.ParticleSystem arg0 = (UnityEngine.ParticleSystem)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.ParticleSystem));
		UtilsForLua.Play(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Pause(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.ParticleSystem arg0 = (UnityEngine.ParticleSystem)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.ParticleSystem));
		UtilsForLua.Pause(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParticleSortingOrder(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.ParticleSystem arg0 = (UnityEngine.ParticleSystem)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.ParticleSystem));
		// Lua numbers are doubles, and the cast truncates toward zero, so a sorting order of 3.7
		// becomes 3 and -1.5 becomes -1.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		UtilsForLua.SetParticleSortingOrder(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRectTransformSortingOrder(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		// Same truncation as for particles, applied to a RectTransform instead.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		UtilsForLua.SetRectTransformSortingOrder(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChildObjectByPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// Unlike GetChildObject, this passes its string to the helper's by-path lookup and pushes
		// the GameObject it returns.
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.GameObject o = UtilsForLua.GetChildObjectByPath(arg0,arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAutoSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		// The size setting arrives as a string and is forwarded as is; nothing is returned to Lua.
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UtilsForLua.SetAutoSize(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Replace(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// .NET strings are immutable, so the script must use the returned string; its own argument
		// is left unchanged.
		string o = UtilsForLua.Replace(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanvasCleanUp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes exactly one GameObject and returns nothing to Lua.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UtilsForLua.CanvasCleanUp(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponentListener(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.Component arg0 = (UnityEngine.Component)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Component));
		// The Lua function at position 2 is wrapped as a LuaFunction and handed to the helper. The
		// event kind at position 3 is read as a .NET UGUIEventType object, not as a plain number.
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UGUIExtend.UGUIEventType arg2 = (UGUIExtend.UGUIEventType)LuaScriptMgr.GetNetObject(L, 3, typeof(UGUIExtend.UGUIEventType));
		UtilsForLua.AddComponentListener(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddListenerForCP(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Component arg0 = (UnityEngine.Component)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Component));
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		// Like AddComponentListener, but position 3 carries a UGUIComponentType, the values the
		// UGUIExtend.UGUIComponentType library exposes. The event type moves to position 4.
		UGUIExtend.UGUIComponentType arg2 = (UGUIExtend.UGUIComponentType)LuaScriptMgr.GetNetObject(L, 3, typeof(UGUIExtend.UGUIComponentType));
		UGUIExtend.UGUIEventType arg3 = (UGUIExtend.UGUIEventType)LuaScriptMgr.GetNetObject(L, 4, typeof(UGUIExtend.UGUIEventType));
		UtilsForLua.AddListenerForCP(arg0,arg1,arg2,arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The layer number is truncated to int, so 5.0 and 5.9 both select 5.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		UtilsForLua.SetLayer(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetModelForLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		// The third argument is truncated and then narrowed to ushort, whose range is 0 to 65535.
		// The Lua callback goes to the helper with the name, and nothing is pushed back here.
		ushort arg2 = (ushort)LuaScriptMgr.GetNumber(L, 3);
		UtilsForLua.GetModelForLua(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MakeProtoID(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Both parts are truncated to int before the helper combines them, and its int result is
		// pushed as a Lua number.
		int o = UtilsForLua.MakeProtoID(arg0,arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateByteArray(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		Engine.ByteArray o = UtilsForLua.CreateByteArray();
		// PushObject gives Lua a reference to the new ByteArray object rather than a table of its
		// bytes.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetArrow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The first argument is read as a Vector3 and the second as a boolean flag.
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		UtilsForLua.SetArrow(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NumToString(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The number is truncated before the cast to uint, so 1234.9 becomes 1234, and the
		// helper's string is returned.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		string o = UtilsForLua.NumToString(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WeekToInt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The helper maps the string to an int, and that int is pushed as a Lua number.
		int o = UtilsForLua.WeekToInt(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PauseGame(IntPtr L)
	{
		// PauseGame, LuaShoot and ReturnGame take no arguments and return nothing; GetFlag below
		// is the only zero-argument call here that returns a value.
		LuaScriptMgr.CheckArgsCount(L, 0);
		UtilsForLua.PauseGame();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LuaShoot(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UtilsForLua.LuaShoot();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReturnGame(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UtilsForLua.ReturnGame();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFlag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The helper's boolean is pushed as a Lua boolean.
		bool o = UtilsForLua.GetFlag();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DailyTaskVatilyStatusList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		List<string> o = UtilsForLua.DailyTaskVatilyStatusList(arg0);
		// The List<string> goes to Lua as a .NET object, so scripts reach its items through its
		// .NET members rather than as a Lua table.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDailyTaskVatilyStaus(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// Takes a number and a string, and pushes back the int the helper returns.
		int o = UtilsForLua.SetDailyTaskVatilyStaus(arg0,arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FingerFlag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Takes no arguments and returns nothing to Lua.
		UtilsForLua.FingerFlag();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MackScriptEnabled(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// The script kind is named by the string at position 2, and the boolean at position 3 is
		// passed through unchanged.
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		UtilsForLua.MackScriptEnabled(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		Proto_detailItemInfo o = UtilsForLua.GetItem(arg0);
		// The Proto_detailItemInfo is pushed as an object reference, so scripts read its fields
		// through the .NET object.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int numberToArray(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The returned StringBuilder goes to Lua as an object reference, the same kind of value
		// SetBattleValue reads at position 2.
		System.Text.StringBuilder o = UtilsForLua.numberToArray(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBattleValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Position 2 is read back as a .NET StringBuilder, such as the one numberToArray hands
		// out, and a GameObject and a Transform follow at positions 3 and 4.
		System.Text.StringBuilder arg1 = (System.Text.StringBuilder)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Text.StringBuilder));
		UnityEngine.GameObject arg2 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		UnityEngine.Transform arg3 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Transform));
		UtilsForLua.SetBattleValue(arg0,arg1,arg2,arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		// The Transform at position 1 and the string at position 2 are forwarded unchanged, and
		// nothing is pushed back.
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UtilsForLua.ClearData(arg0,arg1);
		return 0;
	}

	/// <summary>
	/// Each entry maps the name scripts call to a callback above, including the lowercase
	/// numberToArray. Renaming a C# method leaves the Lua name unchanged unless its string here
	/// changes too.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("InitUGUITools", InitUGUITools),
		new LuaMethod("AddComponent", AddComponent),
		new LuaMethod("GetComponent", GetComponent),
		new LuaMethod("SetUICanvasCameraToRenderingAgent", SetUICanvasCameraToRenderingAgent),
		new LuaMethod("SetActive", SetActive),
		new LuaMethod("SetParent", SetParent),
		new LuaMethod("SetParents", SetParents),
		new LuaMethod("GetChildObject", GetChildObject),
		new LuaMethod("Play", Play),
		new LuaMethod("Pause", Pause),
		new LuaMethod("SetParticleSortingOrder", SetParticleSortingOrder),
		new LuaMethod("SetRectTransformSortingOrder", SetRectTransformSortingOrder),
		new LuaMethod("GetChildObjectByPath", GetChildObjectByPath),
		new LuaMethod("SetAutoSize", SetAutoSize),
		new LuaMethod("Replace", Replace),
		new LuaMethod("CanvasCleanUp", CanvasCleanUp),
		new LuaMethod("AddComponentListener", AddComponentListener),
		new LuaMethod("AddListenerForCP", AddListenerForCP),
		new LuaMethod("SetLayer", SetLayer),
		new LuaMethod("GetModelForLua", GetModelForLua),
		new LuaMethod("MakeProtoID", MakeProtoID),
		new LuaMethod("CreateByteArray", CreateByteArray),
		new LuaMethod("SetArrow", SetArrow),
		new LuaMethod("NumToString", NumToString),
		new LuaMethod("WeekToInt", WeekToInt),
		new LuaMethod("PauseGame", PauseGame),
		new LuaMethod("LuaShoot", LuaShoot),
		new LuaMethod("ReturnGame", ReturnGame),
		new LuaMethod("GetFlag", GetFlag),
		new LuaMethod("DailyTaskVatilyStatusList", DailyTaskVatilyStatusList),
		new LuaMethod("SetDailyTaskVatilyStaus", SetDailyTaskVatilyStaus),
		new LuaMethod("FingerFlag", FingerFlag),
		new LuaMethod("MackScriptEnabled", MackScriptEnabled),
		new LuaMethod("GetItem", GetItem),
		new LuaMethod("numberToArray", numberToArray),
		new LuaMethod("SetBattleValue", SetBattleValue),
		new LuaMethod("ClearData", ClearData),
		new LuaMethod("New", _CreateUtilsForLua),
		new LuaMethod("GetClassType", GetClassType),
	};

	/// <summary>
	/// Read by GetClassType on every call, so it always pushes the same Type object.
	/// </summary>
	static Type classType = typeof(UtilsForLua);
}
