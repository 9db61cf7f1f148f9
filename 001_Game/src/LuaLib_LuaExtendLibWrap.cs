/*
 * Exposes the static helpers of LuaLib.LuaExtendLib to Lua scripts under the name
 * "LuaLib.LuaExtendLib". Register passes the regs table, an empty field list and the base type
 * System.Object to LuaScriptMgr.RegisterLib. Every callback follows one pattern. It checks the
 * argument count on the Lua stack, reads arguments by 1-based stack index and calls the matching
 * static method. It then pushes any result and returns how many values it pushed. That count is 1
 * for getters and 0 for actions.
 */
using System;
using LuaInterface;

public class LuaLib_LuaExtendLibWrap
{
	/// <summary>
	/// Backs the Lua-side "New" entry. It builds an instance only when the call has no arguments at
	/// all.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaLib_LuaExtendLib(System.IntPtr L)
	{
		// lua_gettop reports how many arguments the script passed, so zero means a bare New()
		// call.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			LuaLib.LuaExtendLib obj = new LuaLib.LuaExtendLib();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// Any argument makes this an error raised inside Lua. The message names New, the name
			// scripts call it by, rather than this C# method.
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaLib.LuaExtendLib.New");
			return 0;
		}
	}

	/// <summary>
	/// Pushes the System.Type held in classType, so a script can get the wrapped type itself
	/// instead of an instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// RegisterLib reads regs and fields here, so both tables must already hold the final entries
	/// when Register is called.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "LuaLib.LuaExtendLib", typeof(LuaLib.LuaExtendLib), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLayerMask(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua numbers arrive as double, and the int cast drops the fraction, so 5.8 becomes layer
		// 5.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = LuaLib.LuaExtendLib.GetLayerMask(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsNullObj(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads argument 1 as a UnityEngine.Object through GetUnityObject before handing it to the
		// null test.
		UnityEngine.Object arg0 = (UnityEngine.Object)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Object));
		bool o = LuaLib.LuaExtendLib.IsNullObj(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckHitByLayer(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The ray comes from argument 1 and the layer is passed as a string in argument 2, not as
		// a number or mask.
		UnityEngine.Ray arg0 = LuaScriptMgr.GetRay(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = LuaLib.LuaExtendLib.CheckHitByLayer(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetHitPointByLayer(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Ray arg0 = LuaScriptMgr.GetRay(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Vector3 o = LuaLib.LuaExtendLib.GetHitPointByLayer(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsResourceDone(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool o = LuaLib.LuaExtendLib.IsResourceDone(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetResource(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		Engine.Resource o = LuaLib.LuaExtendLib.GetResource(arg0);
		// PushObject is used here rather than Push, so the Engine.Resource reaches Lua as a
		// wrapped object reference.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BuildCullingMask(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The Lua table is passed through unchanged, and LuaExtendLib.BuildCullingMask turns it
		// into the int mask.
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		int o = LuaLib.LuaExtendLib.BuildCullingMask(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DownLoadWwws(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		// Argument 2 must be a Lua function, which is handed on to DownLoadWwws. The wrapper
		// itself pushes nothing and returns 0.
		LuaInterface.LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaLib.LuaExtendLib.DownLoadWwws(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DownLoadBundles(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaInterface.LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		// The third argument is narrowed from double to ushort, dropping any fraction, so 2.7
		// becomes 2.
		ushort arg2 = (ushort)LuaScriptMgr.GetNumber(L, 3);
		LuaLib.LuaExtendLib.DownLoadBundles(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllModelCache(System.IntPtr L)
	{
		// CheckArgsCount with 0 requires a call with no arguments at all.
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaLib.LuaExtendLib.ClearAllModelCache();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReclaimModel(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Argument 2 is read as a GameObject and passed with the string key from argument 1.
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		LuaLib.LuaExtendLib.ReclaimModel(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearModelCache(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaLib.LuaExtendLib.ClearModelCache(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetModel(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaInterface.LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		// Same ushort narrowing as DownLoadBundles. The Lua function in argument 2 is handed on,
		// and nothing is returned to the script directly.
		ushort arg2 = (ushort)LuaScriptMgr.GetNumber(L, 3);
		LuaLib.LuaExtendLib.GetModel(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitGameRes(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaLib.LuaExtendLib.InitGameRes();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SubVector3(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Vector3 o = LuaLib.LuaExtendLib.SubVector3(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddVector3(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Vector3 o = LuaLib.LuaExtendLib.AddVector3(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MulVector3(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		// The scale factor is narrowed from Lua's double to float, so very precise values lose
		// digits.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		UnityEngine.Vector3 o = LuaLib.LuaExtendLib.MulVector3(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
		
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTime(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		float o = LuaLib.LuaExtendLib.GetTime();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Destory(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaLib.LuaExtendLib.Destory(arg0);
		return 0;
	}

	/// <summary>
	/// Maps each Lua-visible name to its callback. Scripts call these exact strings, so renaming an
	/// entry here changes the script API.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetLayerMask", GetLayerMask),
		new LuaMethod("IsNullObj", IsNullObj),
		new LuaMethod("CheckHitByLayer", CheckHitByLayer),
		new LuaMethod("GetHitPointByLayer", GetHitPointByLayer),
		new LuaMethod("IsResourceDone", IsResourceDone),
		new LuaMethod("GetResource", GetResource),
		
		new LuaMethod("BuildCullingMask", BuildCullingMask),
		new LuaMethod("DownLoadWwws", DownLoadWwws),
		new LuaMethod("DownLoadBundles", DownLoadBundles),
		
		new LuaMethod("ClearAllModelCache", ClearAllModelCache),
		new LuaMethod("ReclaimModel", ReclaimModel),
		new LuaMethod("ClearModelCache", ClearModelCache),
		new LuaMethod("GetModel", GetModel),
		new LuaMethod("InitGameRes", InitGameRes),
		new LuaMethod("SubVector3", SubVector3),
		new LuaMethod("AddVector3", AddVector3),
		new LuaMethod("MulVector3", MulVector3),
		new LuaMethod("GetTime", GetTime),
		
		new LuaMethod("Destory", Destory),
		new LuaMethod("New", _CreateLuaLib_LuaExtendLib),
		new LuaMethod("GetClassType", GetClassType),
	};

	/// <summary>
	/// The array is empty, so the library exposes no fields or properties, only the functions in
	/// regs.
	/// </summary>
	static LuaField[] fields = new LuaField[0];

	/// <summary>
	/// Read only by GetClassType. It must stay the same type as the one passed to RegisterLib.
	/// </summary>
	static Type classType = typeof(LuaLib.LuaExtendLib);
}
