/*
 * Bridges the scripting layer to the static tween helpers on DoTweenForLua. Each private callback
 * reads its arguments off the Lua stack by position, forwards them to the matching DoTweenForLua
 * member, and pushes any returned tween back as its result. Register must run on a Lua state
 * before scripts can call DoTweenForLua; it installs the regs table of methods and the fields
 * table of get/set accessors. All state lives in DoTweenForLua's static fields, so every script
 * shares the same callbacks and the same m_tween slot. Tweens handed back to scripts can later be
 * passed into Completate or Restart.
 */
using System;
using LuaInterface;

public class DoTweenForLuaWrap
{
	/// <summary>
	/// Maps each script-visible name to its callback. Each callback's integer return is the number
	/// of values it leaves for the script: 1 when a tween is pushed, 0 otherwise. "New" is the
	/// script-side constructor name and points at _CreateDoTweenForLua.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("SetEase", SetEase),
		new LuaMethod("DOLocalRotate", DOLocalRotate),
		new LuaMethod("DOMoveX", DOMoveX),
		new LuaMethod("Completate", Completate),
		new LuaMethod("DOLocalMoveX", DOLocalMoveX),
		new LuaMethod("DOLocalMoveXOutBounce", DOLocalMoveXOutBounce),
		new LuaMethod("DOLocalMoveXForLua", DOLocalMoveXForLua),
		new LuaMethod("DoLocalMoveYForLua", DoLocalMoveYForLua),
		new LuaMethod("DOPause", DOPause),
		new LuaMethod("DORestart", DORestart),
		new LuaMethod("DOScaleByType", DOScaleByType),
		new LuaMethod("DOLocalMoveY", DOLocalMoveY),
		new LuaMethod("DOLocalMove", DOLocalMove),
		new LuaMethod("DOLocalMoveLoop", DOLocalMoveLoop),
		new LuaMethod("DOLocalMoveYLoop", DOLocalMoveYLoop),
		new LuaMethod("DoLocalMoveY", DoLocalMoveY),
		new LuaMethod("ClearTween", ClearTween),
		new LuaMethod("DOKill", DOKill),
		new LuaMethod("Restart", Restart),
		new LuaMethod("DOScale", DOScale),
		new LuaMethod("DOScaleForLua", DOScaleForLua),
		new LuaMethod("DOScaleWithTypeForLua", DOScaleWithTypeForLua),
		new LuaMethod("DOScaleY", DOScaleY),
		new LuaMethod("DOScaleX", DOScaleX),
		new LuaMethod("SetUpdate", SetUpdate),
		new LuaMethod("SetCompleteCallBack", SetCompleteCallBack),
		new LuaMethod("WaitCallBackCopy", WaitCallBackCopy),
		new LuaMethod("WaitLuaCallBack", WaitLuaCallBack),
		new LuaMethod("Reset", Reset),
		new LuaMethod("New", _CreateDoTweenForLua),
		new LuaMethod("GetClassType", GetClassType),
	};

	/// <summary>
	/// Exposes four static fields of DoTweenForLua as properties, each with a getter that pushes
	/// the current value and a setter that replaces it. Because the fields are static, a write from
	/// any script is seen by every other caller.
	/// </summary>
	private static LuaField[] fields = new LuaField[]
	{
		new LuaField("tmpConfirmCallback", get_tmpConfirmCallback, set_tmpConfirmCallback),
		new LuaField("LuaCallBackFunc", get_LuaCallBackFunc, set_LuaCallBackFunc),
		new LuaField("LuaScaleCallBackFunc", get_LuaScaleCallBackFunc, set_LuaScaleCallBackFunc),
		new LuaField("m_tween", get_m_tween, set_m_tween),
	};

	/// <summary>
	/// Pushed by GetClassType, so scripts can obtain the System.Type of the wrapped class.
	/// </summary>
	private static Type classType = typeof(DoTweenForLua);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDoTweenForLua(IntPtr L)
	{
		// Only an argument-less call builds an object. Any other count, such as New(1), goes to
		// the error branch and creates nothing.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			DoTweenForLua obj = new DoTweenForLua();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: DoTweenForLua.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	public static void Register(IntPtr L)
	{
		// Registers the library under the global name DoTweenForLua with object as the base type.
		// C# static initialisers fill regs, fields and classType before this static method first
		// runs, so the tables are complete when handed over.
		LuaScriptMgr.RegisterLib(L, "DoTweenForLua", typeof(DoTweenForLua), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_tmpConfirmCallback(IntPtr L)
	{
		LuaScriptMgr.Push(L, DoTweenForLua.tmpConfirmCallback);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LuaCallBackFunc(IntPtr L)
	{
		LuaScriptMgr.Push(L, DoTweenForLua.LuaCallBackFunc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LuaScaleCallBackFunc(IntPtr L)
	{
		LuaScriptMgr.Push(L, DoTweenForLua.LuaScaleCallBackFunc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_tween(IntPtr L)
	{
		// The tween is pushed as an object reference, so a script can hand it back later to
		// Completate or Restart.
		LuaScriptMgr.PushObject(L, DoTweenForLua.m_tween);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_tmpConfirmCallback(IntPtr L)
	{
		// Slot 3 holds the assigned value, because a field assignment reaches the setter as
		// target, key and then value.
		LuaTypes types = LuaDLL.lua_type(L, 3);

		if (types == LuaTypes.LUA_TFUNCTION)
		{
			// A script function is wrapped in a parameterless closure that calls it with no
			// arguments. The captured LuaFunction stays referenced for as long as the field holds
			// the closure.
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			DoTweenForLua.tmpConfirmCallback = () =>
			{
				func.Call();
			};
		}
		else
		{
			// Any non-function value must convert to a CALL_BACK delegate, for example one read
			// earlier from another of these fields.
			DoTweenForLua.tmpConfirmCallback = (DoTweenForLua.CALL_BACK)LuaScriptMgr.GetNetObject(L, 3, typeof(DoTweenForLua.CALL_BACK));
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LuaCallBackFunc(IntPtr L)
	{
		LuaTypes types = LuaDLL.lua_type(L, 3);

		// Follows the same rule as set_tmpConfirmCallback: a script function is wrapped, and
		// anything else must convert to a CALL_BACK delegate.
		if (types == LuaTypes.LUA_TFUNCTION)
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			DoTweenForLua.LuaCallBackFunc = () =>
			{
				func.Call();
			};
		}
		else
		{
			DoTweenForLua.LuaCallBackFunc = (DoTweenForLua.CALL_BACK)LuaScriptMgr.GetNetObject(L, 3, typeof(DoTweenForLua.CALL_BACK));
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LuaScaleCallBackFunc(IntPtr L)
	{
		LuaTypes types = LuaDLL.lua_type(L, 3);

		// Uses the same wrapping rule as the other callback setters. It writes a separate static
		// field, so it does not replace LuaCallBackFunc.
		if (types == LuaTypes.LUA_TFUNCTION)
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			DoTweenForLua.LuaScaleCallBackFunc = () =>
			{
				func.Call();
			};
		}
		else
		{
			DoTweenForLua.LuaScaleCallBackFunc = (DoTweenForLua.CALL_BACK)LuaScriptMgr.GetNetObject(L, 3, typeof(DoTweenForLua.CALL_BACK));
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_tween(IntPtr L)
	{
		// Only a tween can be stored. The converted value is cast to DG.Tweening.Tween, so a value
		// of another type fails the cast.
		DoTweenForLua.m_tween = (DG.Tweening.Tween)LuaScriptMgr.GetNetObject(L, 3, typeof(DG.Tweening.Tween));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEase(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The cast truncates toward zero, so a script passing 3.9 reaches DoTweenForLua.SetEase as
		// 3.
		int num1 = (int)LuaScriptMgr.GetNumber(L, 1);
		DoTweenForLua.SetEase(num1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOLocalRotate(IntPtr L)
	{
		// Expects exactly three arguments in this order: a Transform, a Vector3 and a number.
		// CheckArgsCount rejects any other count, and the resulting tween is returned to the
		// script.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		float num0 = (float)LuaScriptMgr.GetNumber(L, 3);
		DG.Tweening.Tween o = DoTweenForLua.DOLocalRotate(arg0, arg1, num0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOMoveX(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// Unlike DOLocalRotate, the target must be a RectTransform, so a plain Transform fails the
		// typed fetch.
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		DG.Tweening.Tween o = DoTweenForLua.DOMoveX(arg0, num0, num1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Completate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		DG.Tweening.Tween arg0 = (DG.Tweening.Tween)LuaScriptMgr.GetNetObject(L, 1, typeof(DG.Tweening.Tween));
		DoTweenForLua.Completate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOLocalMoveX(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		DG.Tweening.Tween o = DoTweenForLua.DOLocalMoveX(arg0, num0, num1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOLocalMoveXOutBounce(IntPtr L)
	{
		// Takes the same three arguments as DOLocalMoveX and also returns the tween.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		DG.Tweening.Tween o = DoTweenForLua.DOLocalMoveXOutBounce(arg0, num0, num1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOLocalMoveXForLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		// The fourth argument must be a script function. The fifth may be any script value and is
		// passed through unchanged alongside it.
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 4);
		object arg2 = LuaScriptMgr.GetVarObject(L, 5);
		DG.Tweening.Tween o = DoTweenForLua.DOLocalMoveXForLua(arg0, num0, num1, arg1, arg2);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DoLocalMoveYForLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 4);
		object arg2 = LuaScriptMgr.GetVarObject(L, 5);
		// Unlike DOLocalMoveXForLua, nothing is pushed here. The script receives no tween and so
		// cannot pass one to Completate or Restart.
		DoTweenForLua.DoLocalMoveYForLua(arg0, num0, num1, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOPause(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Accepts any Component, which is wider than the RectTransform required by the move and
		// scale calls.
		UnityEngine.Component arg0 = (UnityEngine.Component)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Component));
		DoTweenForLua.DOPause(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DORestart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes the same single Component argument as DOPause and returns nothing.
		UnityEngine.Component arg0 = (UnityEngine.Component)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Component));
		DoTweenForLua.DORestart(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOScaleByType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		// Takes the Vector3 second and the number third, and pushes no tween back.
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		float num0 = (float)LuaScriptMgr.GetNumber(L, 3);
		DoTweenForLua.DOScaleByType(arg0, arg1, num0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOLocalMoveY(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		DG.Tweening.Tween o = DoTweenForLua.DOLocalMoveY(arg0, num0, num1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOLocalMove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		// The argument order differs from the scale calls here: the number comes second and the
		// Vector3 third, so swapping them in a script fails the typed fetches.
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 3);
		DG.Tweening.Tweener o = DoTweenForLua.DOLocalMove(arg0, num0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOLocalMoveLoop(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 3);
		// Uses the same argument order as DOLocalMove. It returns a Tweener, which scripts can
		// also pass where a Tween is expected.
		DG.Tweening.Tweener o = DoTweenForLua.DOLocalMoveLoop(arg0, num0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOLocalMoveYLoop(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		// Takes two numbers after the RectTransform rather than a Vector3, and returns the
		// Tweener.
		DG.Tweening.Tweener o = DoTweenForLua.DOLocalMoveYLoop(arg0, num0, num1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DoLocalMoveY(IntPtr L)
	{
		// Requires four arguments, the last a script function. Unlike DOLocalMoveY, it returns no
		// tween.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 4);
		DoTweenForLua.DoLocalMoveY(arg0, num0, num1, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearTween(IntPtr L)
	{
		// Takes no arguments, so even one stray argument makes CheckArgsCount fail.
		LuaScriptMgr.CheckArgsCount(L, 0);
		DoTweenForLua.ClearTween();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOKill(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Accepts only a RectTransform, unlike DOPause and DORestart, which take any Component.
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		DoTweenForLua.DOKill(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Restart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Expects a tween object, such as one returned earlier by DOLocalRotate, DOMoveX or a
		// local-move call.
		DG.Tweening.Tween arg0 = (DG.Tweening.Tween)LuaScriptMgr.GetNetObject(L, 1, typeof(DG.Tweening.Tween));
		DoTweenForLua.Restart(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOScale(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Dispatches by argument count. Three arguments use the overload without a completion
		// function, four add a script function, and any other count raises a script error. For
		// example, DOScale(rt, v, 0.5) takes the first branch.
		if (count == 3)
		{
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
			UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
			float num0 = (float)LuaScriptMgr.GetNumber(L, 3);
			DoTweenForLua.DOScale(arg0, arg1, num0);
			return 0;
		}
		else if (count == 4)
		{
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
			UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
			float num0 = (float)LuaScriptMgr.GetNumber(L, 3);
			LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 4);
			DoTweenForLua.DOScale(arg0, arg1, num0, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: DoTweenForLua.DOScale");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOScaleForLua(IntPtr L)
	{
		// All five arguments are required. The fifth is any script value passed through with the
		// function, and no tween is pushed back.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		float num0 = (float)LuaScriptMgr.GetNumber(L, 3);
		LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 4);
		object arg3 = LuaScriptMgr.GetVarObject(L, 5);
		DoTweenForLua.DOScaleForLua(arg0, arg1, num0, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOScaleWithTypeForLua(IntPtr L)
	{
		// Takes the same five arguments as DOScaleForLua but calls
		// DoTweenForLua.DOScaleWithTypeForLua.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		float num0 = (float)LuaScriptMgr.GetNumber(L, 3);
		LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 4);
		object arg3 = LuaScriptMgr.GetVarObject(L, 5);
		DoTweenForLua.DOScaleWithTypeForLua(arg0, arg1, num0, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOScaleY(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Dispatches by argument count as DOScale does, but with two numbers instead of a Vector3
		// and a number. A fourth argument must be a script function.
		if (count == 3)
		{
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
			float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
			float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
			DoTweenForLua.DOScaleY(arg0, num0, num1);
			return 0;
		}
		else if (count == 4)
		{
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
			float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
			float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 4);
			DoTweenForLua.DOScaleY(arg0, num0, num1, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: DoTweenForLua.DOScaleY");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOScaleX(IntPtr L)
	{
		// Only the three-argument form exists here, unlike DOScaleY, so a completion function
		// cannot be passed this way.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		float num0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float num1 = (float)LuaScriptMgr.GetNumber(L, 3);
		DoTweenForLua.DOScaleX(arg0, num0, num1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetUpdate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads the single argument as a boolean before handing it to DoTweenForLua.SetUpdate.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		DoTweenForLua.SetUpdate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCompleteCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The script function is passed on as a LuaFunction rather than wrapped into a CALL_BACK
		// delegate, unlike the field setters above.
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		DoTweenForLua.SetCompleteCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WaitCallBackCopy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes exactly one script function, passed on unwrapped as in SetCompleteCallBack.
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		DoTweenForLua.WaitCallBackCopy(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WaitLuaCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Has the same single-function shape as WaitCallBackCopy but calls
		// DoTweenForLua.WaitLuaCallBack.
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		DoTweenForLua.WaitLuaCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Reset(IntPtr L)
	{
		// Takes no arguments and returns nothing to the script.
		LuaScriptMgr.CheckArgsCount(L, 0);
		DoTweenForLua.Reset();
		return 0;
	}
}
