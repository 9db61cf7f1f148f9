/*
 * Binds the engine's resource manager class to Lua: two tables map Lua names to C# callbacks, and
 * Register hands both to LuaScriptMgr so scripts can call the methods and read or write the
 * fields. Each callback takes the Lua state, reads its arguments by stack index, forwards them to
 * the manager and pushes the result, returning the number of values pushed. Instance methods
 * expect the manager at stack index 1, which colon syntax supplies, while the static methods read
 * their own arguments starting at index 1. Field getters read the receiver at index 1 and setters
 * take the new value from index 3, following the table, key, value order of Lua's index and
 * newindex calls. Argument counts, and in places argument types, are checked before anything is
 * forwarded, and a mismatch raises a Lua error.
 */
using System;
using LuaInterface;

public class Engine_ResourceManagerWrap
{
	/// <summary>
	/// Method table passed to Register. Scripts call each method by the Lua name exactly as written
	/// here, so renaming an entry breaks every script that uses that name. New maps to a callback
	/// that only raises an error, and __eq becomes the equality metamethod of the class metatable.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetResource", GetResource),
		new LuaMethod("DestoryResource", DestoryResource),
		new LuaMethod("IsDone", IsDone),
		new LuaMethod("DownLoadBundle", DownLoadBundle),
		new LuaMethod("DownLoadBundles", DownLoadBundles),
		new LuaMethod("AddFreeTimeLoad", AddFreeTimeLoad),
		new LuaMethod("RemoveFreeTimeLoad", RemoveFreeTimeLoad),
		new LuaMethod("BreakDownload", BreakDownload),
		new LuaMethod("LoadResource", LoadResource),
		new LuaMethod("GetResourcesByDir", GetResourcesByDir),
		new LuaMethod("GetDependedncied", GetDependedncied),
		new LuaMethod("GetDependencies", GetDependencies),
		new LuaMethod("HaveDepends", HaveDepends),
		new LuaMethod("WriteResourceToLocal", WriteResourceToLocal),
		new LuaMethod("UnifyPathNoLower", UnifyPathNoLower),
		new LuaMethod("GetExportFilePath", GetExportFilePath),
		new LuaMethod("GetGameObject", GetGameObject),
		new LuaMethod("New", _CreateEngine_ResourceManager),
		new LuaMethod("GetClassType", GetClassType),
		new LuaMethod("__eq", Lua_Eq),
	};

	/// <summary>
	/// Property table passed to Register: each entry pairs a getter with a setter, and a null
	/// setter makes that field read-only from Lua. The priority constants, mapAssetPath, the path
	/// strings and Instance are static, while bundleVersionLoaded, bundleVersionBegin and isLoading
	/// need a manager instance at stack index 1.
	/// </summary>
	private static LuaField[] fields = new LuaField[]
	{
		new LuaField("FREELOAD_PRIORITY", get_FREELOAD_PRIORITY, null),
		new LuaField("SOUND_PRIORITY", get_SOUND_PRIORITY, null),
		new LuaField("DEFAULT_PRIORITY", get_DEFAULT_PRIORITY, null),
		new LuaField("SCENE_ELEMENT_PRIORITY", get_SCENE_ELEMENT_PRIORITY, null),
		new LuaField("DROP_THING_PRIORITY", get_DROP_THING_PRIORITY, null),
		new LuaField("MONSTER_PRIORITY", get_MONSTER_PRIORITY, null),
		new LuaField("EFFECT_PRIORITY", get_EFFECT_PRIORITY, null),
		new LuaField("ROLE_PRIORITY", get_ROLE_PRIORITY, null),
		new LuaField("MY_ROLE_PRIORITY", get_MY_ROLE_PRIORITY, null),
		new LuaField("UI_PRIORITY", get_UI_PRIORITY, null),
		new LuaField("mapAssetPath", get_mapAssetPath, null),
		new LuaField("LocalBundlePath", get_LocalBundlePath, set_LocalBundlePath),
		new LuaField("LocalCacheBundlePath", get_LocalCacheBundlePath, set_LocalCacheBundlePath),
		new LuaField("RemoteBundlePath", get_RemoteBundlePath, set_RemoteBundlePath),
		new LuaField("LocalVersionPath", get_LocalVersionPath, set_LocalVersionPath),
		new LuaField("LocalCacheVersionPath", get_LocalCacheVersionPath, set_LocalCacheVersionPath),
		new LuaField("bundleVersionLoaded", get_bundleVersionLoaded, set_bundleVersionLoaded),
		new LuaField("bundleVersionBegin", get_bundleVersionBegin, set_bundleVersionBegin),
		new LuaField("Instance", get_Instance, set_Instance),
		new LuaField("isLoading", get_isLoading, null),
	};

	/// <summary>
	/// Pushed by GetClassType so that scripts can obtain the System.Type of the wrapped class.
	/// </summary>
	private static Type classType = typeof(Engine.ResourceManager);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateEngine_ResourceManager(IntPtr L)
	{
		// Always raises, so a script cannot construct a manager; it gets one through the Instance
		// field.
		LuaDLL.luaL_error(L, "Engine.ResourceManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Must run before any script touches Engine.ResourceManager, because until then the Lua name
	/// has no table behind it. MonoBehaviour is given as the base type of the registered class.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "Engine.ResourceManager", typeof(Engine.ResourceManager), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// The priority getters push ushort literals; nothing here reads them from the manager. The
	/// values rise from 1 for free-time loading to 500 for UI, and they fit the trailing ushort
	/// argument that DownLoadBundle and DownLoadBundles take.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_FREELOAD_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SOUND_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)90);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DEFAULT_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)100);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SCENE_ELEMENT_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)110);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DROP_THING_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)140);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MONSTER_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)150);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EFFECT_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)160);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ROLE_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)300);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MY_ROLE_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)400);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_UI_PRIORITY(IntPtr L)
	{
		LuaScriptMgr.Push(L, (ushort)500);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mapAssetPath(IntPtr L)
	{
		// Static and read-only from Lua, so this pushes whatever the manager currently holds.
		LuaScriptMgr.Push(L, Engine.ResourceManager.mapAssetPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LocalBundlePath(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.ResourceManager.LocalBundlePath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LocalCacheBundlePath(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.ResourceManager.LocalCacheBundlePath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_RemoteBundlePath(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.ResourceManager.RemoteBundlePath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LocalVersionPath(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.ResourceManager.LocalVersionPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LocalCacheVersionPath(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.ResourceManager.LocalCacheVersionPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_bundleVersionLoaded(IntPtr L)
	{
		// Instance getters resolve the receiver from stack index 1; if that value is not a live
		// manager, obj is null.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.ResourceManager obj = (Engine.ResourceManager)o;

		// The error text depends on what was indexed: a Lua table at index 1 means the table lacks
		// this member, and any other value is reported as an index on nil.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bundleVersionLoaded");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bundleVersionLoaded on a nil value");
			}
		}


		LuaScriptMgr.Push(L, obj.bundleVersionLoaded);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_bundleVersionBegin(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.ResourceManager obj = (Engine.ResourceManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bundleVersionBegin");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bundleVersionBegin on a nil value");
			}
		}


		LuaScriptMgr.Push(L, obj.bundleVersionBegin);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Instance(IntPtr L)
	{
		// Instance is static, so no receiver is read; if the manager has not set it, Lua receives
		// whatever null pushes as.
		LuaScriptMgr.Push(L, Engine.ResourceManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isLoading(IntPtr L)
	{
		// Read-only from Lua, because fields gives isLoading no setter; only C# code can change
		// it.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.ResourceManager obj = (Engine.ResourceManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isLoading");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isLoading on a nil value");
			}
		}


		LuaScriptMgr.Push(L, obj.isLoading);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LocalBundlePath(IntPtr L)
	{
		// Setters read the value from index 3 because newindex receives table, key and value in
		// that order. These path fields are static, so one assignment from Lua changes the path
		// for every C# user of the manager as well.
		Engine.ResourceManager.LocalBundlePath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LocalCacheBundlePath(IntPtr L)
	{
		Engine.ResourceManager.LocalCacheBundlePath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_RemoteBundlePath(IntPtr L)
	{
		Engine.ResourceManager.RemoteBundlePath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LocalVersionPath(IntPtr L)
	{
		Engine.ResourceManager.LocalVersionPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LocalCacheVersionPath(IntPtr L)
	{
		Engine.ResourceManager.LocalCacheVersionPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_bundleVersionLoaded(IntPtr L)
	{
		// The receiver check matches the getter's: the instance comes from index 1, and the error
		// text depends on whether that value is a table.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.ResourceManager obj = (Engine.ResourceManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bundleVersionLoaded");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bundleVersionLoaded on a nil value");
			}
		}


		// The type of the value at index 3 decides the conversion. A Lua function is wrapped in a
		// C# lambda, and any other value is fetched as an existing delegate of the
		// BundleVersionLoaded type.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			 obj.bundleVersionLoaded = (Engine.ResourceManager.BundleVersionLoaded)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.ResourceManager.BundleVersionLoaded));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			// The lambda captures the LuaFunction and calls it with no arguments each time the
			// manager invokes bundleVersionLoaded.
			obj.bundleVersionLoaded = () => func.Call();
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_bundleVersionBegin(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.ResourceManager obj = (Engine.ResourceManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bundleVersionBegin");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bundleVersionBegin on a nil value");
			}
		}


		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			 // A value that is not a Lua function is expected to already be an Action<WWW>
			 // delegate object.
			 obj.bundleVersionBegin = (System.Action<UnityEngine.WWW>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<UnityEngine.WWW>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			// The wrapper forwards the WWW as the Lua function's only argument. BeginPCall records
			// the stack top, PushObject pushes the WWW, PCall runs the function from that top with
			// one argument, and EndPCall restores the stack. The push goes to the state L captured
			// when this setter ran.
			obj.bundleVersionBegin = (arg0) => 
			{
				int top = func.BeginPCall();
				LuaScriptMgr.PushObject(L, arg0);
				func.PCall(top, 1);
				func.EndPCall();
			};
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Instance(IntPtr L)
	{
		// Replaces the static Instance with the manager at index 3, so later reads of Instance
		// from Lua or C# see the new object.
		Engine.ResourceManager.Instance = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 3, typeof(Engine.ResourceManager));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetResource(IntPtr L)
	{
		// The receiver counts toward CheckArgsCount, so obj:GetResource(name, isload) gives 3. Any
		// other count raises a Lua error before the manager is touched.
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string str = LuaScriptMgr.GetLuaString(L, 2);
		bool isload = LuaScriptMgr.GetBoolean(L, 3);
		Engine.Resource o = obj.GetResource(str, isload);
		// The Resource is pushed as a .NET object, and a script can pass it back to LoadResource.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestoryResource(IntPtr L)
	{
		// Four values: the receiver, the resource name and two flags, read in the order the
		// manager's method takes them.
		LuaScriptMgr.CheckArgsCount(L, 4);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string str = LuaScriptMgr.GetLuaString(L, 2);
		bool isForceRelease = LuaScriptMgr.GetBoolean(L, 3);
		bool isNonLoadRelease = LuaScriptMgr.GetBoolean(L, 4);
		obj.DestoryResource(str, isForceRelease, isNonLoadRelease);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsDone(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string assetName = LuaScriptMgr.GetLuaString(L, 2);
		bool o = obj.IsDone(assetName);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DownLoadBundle(IntPtr L)
	{
		// The overload is chosen only by argument count, receiver included. A count of 4 selects
		// name, callback and priority; 5 adds userData before the priority; 8 adds the per-asset,
		// begin and fail callbacks. Argument types are not checked here, and any other count, such
		// as 6 or 7, ends in the error at the bottom.
		int count = LuaDLL.lua_gettop(L);

		if (count == 4)
		{
			Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
			string bundleName = LuaScriptMgr.GetLuaString(L, 2);
			// The completion callback is fetched as a .NET object of the manager's
			// DownLoadCallBack delegate type.
			Engine.ResourceManager.DownLoadCallBack callBack = (Engine.ResourceManager.DownLoadCallBack)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.ResourceManager.DownLoadCallBack));
			// The last argument is read as a Lua number and cast to ushort, so 150.9 becomes 150;
			// the priority constants above fit this slot.
			ushort func = (ushort)LuaScriptMgr.GetNumber(L, 4);
			Engine.DownloadTask o = obj.DownLoadBundle(bundleName, callBack, func);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 5)
		{
			Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
			string bundleName = LuaScriptMgr.GetLuaString(L, 2);
			Engine.ResourceManager.DownLoadCallBack callBack = (Engine.ResourceManager.DownLoadCallBack)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.ResourceManager.DownLoadCallBack));
			// GetVarObject accepts any Lua value, so userData may be a table, a number or a
			// string.
			object userData = LuaScriptMgr.GetVarObject(L, 4);
			ushort func = (ushort)LuaScriptMgr.GetNumber(L, 5);
			Engine.DownloadTask o = obj.DownLoadBundle(bundleName, callBack, userData, func);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 8)
		{
			Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
			string bundleName = LuaScriptMgr.GetLuaString(L, 2);
			Engine.ResourceManager.DownLoadCallBack callBack = (Engine.ResourceManager.DownLoadCallBack)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.ResourceManager.DownLoadCallBack));
			// In the 8-argument form, positions 3 to 8 are completion callback, per-asset
			// callback, userData, begin callback, fail callback and priority, matching the order
			// of the manager call below.
			Engine.ResourceManager.DownLoadCallBackPerAsset callBackPer = (Engine.ResourceManager.DownLoadCallBackPerAsset)LuaScriptMgr.GetNetObject(L, 4, typeof(Engine.ResourceManager.DownLoadCallBackPerAsset));
			object userData = LuaScriptMgr.GetVarObject(L, 5);
			Engine.ResourceManager.DownloadBeginCallBack cb = (Engine.ResourceManager.DownloadBeginCallBack)LuaScriptMgr.GetNetObject(L, 6, typeof(Engine.ResourceManager.DownloadBeginCallBack));
			Engine.ResourceManager.DownLoadFailCallBack fail = (Engine.ResourceManager.DownLoadFailCallBack)LuaScriptMgr.GetNetObject(L, 7, typeof(Engine.ResourceManager.DownLoadFailCallBack));
			ushort func = (ushort)LuaScriptMgr.GetNumber(L, 8);
			Engine.DownloadTask o = obj.DownLoadBundle(bundleName, callBack, callBackPer, userData, cb, fail, func);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Engine.ResourceManager.DownLoadBundle");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DownLoadBundles(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Both 5-argument overloads are told apart with CheckTypes. This form, with the priority
		// at position 4 and a per-asset callback at 5, is tested first, so reordering the two
		// branches would change which overload a call reaches when both checks pass.
		if (count == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(Engine.ResourceManager), typeof(string[]), typeof(Engine.ResourceManager.DownLoadCallBack), typeof(ushort), typeof(Engine.ResourceManager.DownLoadCallBackPerAsset)))
		{
			Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
			string[] bundleName = LuaScriptMgr.GetArrayString(L, 2);
			Engine.ResourceManager.DownLoadCallBack callBack = (Engine.ResourceManager.DownLoadCallBack)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.ResourceManager.DownLoadCallBack));
			ushort func = (ushort)LuaScriptMgr.GetNumber(L, 4);
			Engine.ResourceManager.DownLoadCallBackPerAsset callBacKPer = (Engine.ResourceManager.DownLoadCallBackPerAsset)LuaScriptMgr.GetNetObject(L, 5, typeof(Engine.ResourceManager.DownLoadCallBackPerAsset));
			Engine.DownloadTask o = obj.DownLoadBundles(bundleName, callBack, func, callBacKPer);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(Engine.ResourceManager), typeof(string[]), typeof(Engine.ResourceManager.DownLoadCallBack), typeof(object), typeof(ushort)))
		{
			Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
			string[] bundleNames = LuaScriptMgr.GetArrayString(L, 2);
			Engine.ResourceManager.DownLoadCallBack callBack = (Engine.ResourceManager.DownLoadCallBack)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.ResourceManager.DownLoadCallBack));
			object userData = LuaScriptMgr.GetVarObject(L, 4);
			ushort func = (ushort)LuaScriptMgr.GetNumber(L, 5);
			Engine.DownloadTask o = obj.DownLoadBundles(bundleNames, callBack, userData, func);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 8)
		{
			Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
			string[] bundleNames = LuaScriptMgr.GetArrayString(L, 2);
			Engine.ResourceManager.DownLoadCallBack callBack = (Engine.ResourceManager.DownLoadCallBack)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.ResourceManager.DownLoadCallBack));
			Engine.ResourceManager.DownLoadCallBackPerAsset callBackPer = (Engine.ResourceManager.DownLoadCallBackPerAsset)LuaScriptMgr.GetNetObject(L, 4, typeof(Engine.ResourceManager.DownLoadCallBackPerAsset));
			object userData = LuaScriptMgr.GetVarObject(L, 5);
			Engine.ResourceManager.DownloadBeginCallBack cb = (Engine.ResourceManager.DownloadBeginCallBack)LuaScriptMgr.GetNetObject(L, 6, typeof(Engine.ResourceManager.DownloadBeginCallBack));
			// The DownLoadFailCallBack is held in a local named fallback and passed in the same
			// position that DownLoadBundle uses for its fail callback.
			Engine.ResourceManager.DownLoadFailCallBack fallback = (Engine.ResourceManager.DownLoadFailCallBack)LuaScriptMgr.GetNetObject(L, 7, typeof(Engine.ResourceManager.DownLoadFailCallBack));
			ushort func = (ushort)LuaScriptMgr.GetNumber(L, 8);
			Engine.DownloadTask o = obj.DownLoadBundles(bundleNames, callBack, callBackPer, userData, cb, fallback, func);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Engine.ResourceManager.DownLoadBundles");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddFreeTimeLoad(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string assetName = LuaScriptMgr.GetLuaString(L, 2);
		// The action must already be a .NET Action<DownloadTask> object, and the manager receives
		// it keyed by assetName.
		System.Action<Engine.DownloadTask> act = (System.Action<Engine.DownloadTask>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<Engine.DownloadTask>));
		obj.AddFreeTimeLoad(assetName, act);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveFreeTimeLoad(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string assetName = LuaScriptMgr.GetLuaString(L, 2);
		// Takes only the asset name, the same name that was passed to AddFreeTimeLoad.
		obj.RemoveFreeTimeLoad(assetName);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BreakDownload(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		// The task is the DownloadTask object pushed back to Lua by DownLoadBundle or
		// DownLoadBundles.
		Engine.DownloadTask task = (Engine.DownloadTask)LuaScriptMgr.GetNetObject(L, 2, typeof(Engine.DownloadTask));
		obj.BreakDownload(task);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadResource(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		// The Resource at index 2 is a .NET object, such as one returned by GetResource, not a
		// name string.
		Engine.Resource res = (Engine.Resource)LuaScriptMgr.GetNetObject(L, 2, typeof(Engine.Resource));
		obj.LoadResource(res);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetResourcesByDir(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string dir = LuaScriptMgr.GetLuaString(L, 2);
		bool includeDepends = LuaScriptMgr.GetBoolean(L, 3);
		System.Collections.Generic.List<string> o = obj.GetResourcesByDir(dir, includeDepends);
		// The list is pushed whole as a .NET object, not copied into a Lua table.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetDependedncied(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string path = LuaScriptMgr.GetLuaString(L, 2);
		// The int result is pushed as a Lua number.
		int o = obj.GetDependedncied(path);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetDependencies(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string assetName = LuaScriptMgr.GetLuaString(L, 2);
		// The list of Resource objects is pushed as a .NET object, like the list from
		// GetResourcesByDir.
		System.Collections.Generic.List<Engine.Resource> o = obj.GetDependencies(assetName);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int HaveDepends(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		string path = LuaScriptMgr.GetLuaString(L, 2);
		bool o = obj.HaveDepends(path);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteResourceToLocal(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.ResourceManager obj = (Engine.ResourceManager)LuaScriptMgr.GetUnityObject(L, 1, typeof(Engine.ResourceManager));
		// GetArrayNumber<byte> converts the Lua array at index 2 into a byte array before the
		// target path is read from index 3.
		byte[] bytes = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		string path = LuaScriptMgr.GetLuaString(L, 3);
		obj.WriteResourceToLocal(bytes, path);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnifyPathNoLower(IntPtr L)
	{
		// Static, so there is no receiver: the path is at index 1 and scripts use dot syntax. A
		// colon call would make the count 2 and raise an error.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string path = LuaScriptMgr.GetLuaString(L, 1);
		string o = Engine.ResourceManager.UnifyPathNoLower(path);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetExportFilePath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Static like UnifyPathNoLower, taking only the asset name at index 1.
		string assetName = LuaScriptMgr.GetLuaString(L, 1);
		string o = Engine.ResourceManager.GetExportFilePath(assetName);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetGameObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Static, taking the path at index 1 and the cache flag at index 2, with no manager
		// receiver.
		string path = LuaScriptMgr.GetLuaString(L, 1);
		bool useCache = LuaScriptMgr.GetBoolean(L, 2);
		UnityEngine.GameObject o = Engine.ResourceManager.GetGameObject(path, useCache);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast gives null for any value that is not a UnityEngine.Object, so two such
		// values compare equal. The comparison uses UnityEngine.Object's equality operator, which
		// treats a destroyed object as equal to null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
