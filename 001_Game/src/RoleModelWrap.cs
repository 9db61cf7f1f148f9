/*
 * Makes RoleModel usable from Lua scripts by registering a library named RoleModel whose method
 * and property names map to static callbacks in this class. Register passes the method table, the
 * property table and BaseModel as the base type to LuaScriptMgr.RegisterLib. Each property
 * callback takes the object from Lua stack slot 1 and raises a Lua error if that slot does not map
 * to a C# object; it then pushes the property or assigns it from slot 3. Each method callback
 * checks the argument count, with the object counted, and reads the RoleModel from slot 1 and the
 * arguments from the slots after it. It forwards the call to the instance method and returns how
 * many results it pushed: zero or one. Only the static tables and classType are shared; no
 * callback keeps state between calls.
 */
using System;
using LuaInterface;

public class RoleModelWrap
{
	/// <summary>
	/// Maps each Lua-visible method name to its static callback. "New" goes to _CreateRoleModel
	/// rather than to a same-named wrapper. The string is what Lua code indexes, so renaming an
	/// entry here changes the script-facing API even if the C# method keeps its name.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("ParseRoleCarrierConfig", ParseRoleCarrierConfig),
		new LuaMethod("ParseRoleBattleLevelConfig", ParseRoleBattleLevelConfig),
		new LuaMethod("ParseRoleAttrFactor", ParseRoleAttrFactor),
		new LuaMethod("ParseRoleProto", ParseRoleProto),
		new LuaMethod("ParseConfig", ParseConfig),
		new LuaMethod("ParseExpConfig", ParseExpConfig),
		new LuaMethod("GetRoleProtoVo", GetRoleProtoVo),
		new LuaMethod("GetRoleProtoVoByOrderId", GetRoleProtoVoByOrderId),
		new LuaMethod("GetAttributeVo", GetAttributeVo),
		new LuaMethod("GetRoleExpConfig", GetRoleExpConfig),
		new LuaMethod("GetCarrierVo", GetCarrierVo),
		new LuaMethod("GetBattleLevelVo", GetBattleLevelVo),
		new LuaMethod("InitRoleInfo", InitRoleInfo),
		new LuaMethod("EnterSceneInfo", EnterSceneInfo),
		new LuaMethod("InitRoleEquip", InitRoleEquip),
		new LuaMethod("InitRoleWeapon", InitRoleWeapon),
		new LuaMethod("InitRoleBag", InitRoleBag),
		new LuaMethod("InitRoleAttr", InitRoleAttr),
		new LuaMethod("OnVigourInfo", OnVigourInfo),
		new LuaMethod("UpdateRoleAttr", UpdateRoleAttr),
		new LuaMethod("GetRoleSuitAttr", GetRoleSuitAttr),
		new LuaMethod("GetAttrFinalForLua", GetAttrFinalForLua),
		new LuaMethod("GetAttrForLua", GetAttrForLua),
		new LuaMethod("GetAttrFinal", GetAttrFinal),
		new LuaMethod("GetAttrFix", GetAttrFix),
		new LuaMethod("GetAttrPer", GetAttrPer),
		new LuaMethod("GetAttrFactor", GetAttrFactor),
		new LuaMethod("GetItemAttrValue", GetItemAttrValue),
		new LuaMethod("IsRealGold", IsRealGold),
		new LuaMethod("GetMoneyValue", GetMoneyValue),
		new LuaMethod("GetBagItemByPos", GetBagItemByPos),
		new LuaMethod("GetBagItemsById", GetBagItemsById),
		new LuaMethod("GetBagItemNumById", GetBagItemNumById),
		new LuaMethod("GetEquip", GetEquip),
		new LuaMethod("GetEquipItemNumById", GetEquipItemNumById),
		new LuaMethod("GetBagRemaindNum", GetBagRemaindNum),
		new LuaMethod("ClearLevelUpEvenParam", ClearLevelUpEvenParam),
		new LuaMethod("Destruct", Destruct),
		new LuaMethod("StrengthRedPoint", StrengthRedPoint),
		new LuaMethod("InlayRedPoint", InlayRedPoint),
		new LuaMethod("New", _CreateRoleModel),
		new LuaMethod("GetClassType", GetClassType),
	};

	/// <summary>
	/// Maps each Lua-visible property to a getter and an optional setter. A null setter makes the
	/// property read-only from Lua, so BagDetail, Equips, RoleId, ProtoId, Force, the EnterPos
	/// values, Btscore, Name, the Vigour values, VipLv, Exp and Weapon have no assignment path
	/// through this binding.
	/// </summary>
	static LuaField[] fields = new LuaField[]
	{
		new LuaField("BagDetail", get_BagDetail, null),
		new LuaField("Equips", get_Equips, null),
		new LuaField("Avatar", get_Avatar, set_Avatar),
		new LuaField("BodyPrefabId", get_BodyPrefabId, set_BodyPrefabId),
		new LuaField("HeadPrefabId", get_HeadPrefabId, set_HeadPrefabId),
		new LuaField("GunPrefabId", get_GunPrefabId, set_GunPrefabId),
		new LuaField("WingPrefabId", get_WingPrefabId, set_WingPrefabId),
		new LuaField("RoleId", get_RoleId, null),
		new LuaField("ProtoId", get_ProtoId, null),
		new LuaField("SceneId", get_SceneId, set_SceneId),
		new LuaField("SceneType", get_SceneType, set_SceneType),
		new LuaField("Force", get_Force, null),
		new LuaField("EnterPosX", get_EnterPosX, null),
		new LuaField("EnterPosY", get_EnterPosY, null),
		new LuaField("EnterPosZ", get_EnterPosZ, null),
		new LuaField("Btscore", get_Btscore, null),
		new LuaField("Name", get_Name, null),
		new LuaField("Lv", get_Lv, set_Lv),
		new LuaField("Vigour", get_Vigour, null),
		new LuaField("VigourBuy", get_VigourBuy, null),
		new LuaField("VigourCount", get_VigourCount, null),
		new LuaField("VipLv", get_VipLv, null),
		new LuaField("Exp", get_Exp, null),
		new LuaField("Weapon", get_Weapon, null),
		new LuaField("GuildId", get_GuildId, set_GuildId),
		new LuaField("GuildName", get_GuildName, set_GuildName),
		new LuaField("GuildLv", get_GuildLv, set_GuildLv),
		new LuaField("GuildPost", get_GuildPost, set_GuildPost),
		new LuaField("Epos", get_Epos, set_Epos),
		new LuaField("LevelUpEventParam", get_LevelUpEventParam, set_LevelUpEventParam),
		new LuaField("AutoFightState", get_AutoFightState, set_AutoFightState),
	};

	/// <summary>
	/// Cached once so that GetClassType can push the same Type object on every call without
	/// evaluating typeof again.
	/// </summary>
	static Type classType = typeof(RoleModel);

	/// <summary>
	/// Must run against a live Lua state before any script uses RoleModel, because the name and
	/// both tables exist in Lua only after this call.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Passing BaseModel as the base type lets the Lua-side RoleModel library be linked to
		// BaseModel's registration. Lookups for names missing from regs and fields can then be
		// resolved there instead of failing at once.
		LuaScriptMgr.RegisterLib(L, "RoleModel", typeof(RoleModel), regs, fields, typeof(BaseModel));
	}

	/// <summary>
	/// The attribute marks the static method as a callback that native Lua code calls through a
	/// LuaCSFunction delegate. Every callback in this class carries it and follows the same
	/// convention: take the Lua state pointer and return the number of values pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateRoleModel(IntPtr L)
	{
		// lua_gettop returns the number of values on the stack for this call, which here equals
		// the number of arguments passed to RoleModel.New.
		int count = LuaDLL.lua_gettop(L);

		// Only the argument-free form is supported. For example, RoleModel.New() has count 0 and
		// builds an object, while RoleModel.New(5) has count 1 and reaches the error branch.
		if (count == 0)
		{
			RoleModel obj = new RoleModel();
			// Pushes the new instance as a userdata so later calls and property reads from Lua can
			// find it again through slot 1.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error and does not return normally, so the caller's
			// protected call receives this message and no object is created.
			LuaDLL.luaL_error(L, "invalid arguments to method: RoleModel.New");
		}

		// Only reached if the error branch returns. The return value 0 means no values were
		// pushed.
		return 0;
	}

	/// <summary>
	/// Getter for BagDetail. Every getter and setter in this class opens with the same lookup and
	/// null check; only the member name in the messages and the final push or assignment differ.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_BagDetail(IntPtr L)
	{
		// Slot 1 is the value that Lua indexed. GetLuaObject resolves it to the C# object bound to
		// that userdata, or null if nothing is bound.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A null reference passes the cast and is handled by the check below. A non-null object of
		// any other type makes the cast throw InvalidCastException before that check runs.
		RoleModel obj = (RoleModel)o;

		// The type of slot 1 decides the message. A Lua table means the name was looked up on a
		// table that has no such member. Any other type is reported as indexing a nil value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BagDetail");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BagDetail on a nil value");
			}
		}

		// Reached only with a non-null obj, because both error branches above raise a Lua error.
		// PushObject wraps the returned reference so that Lua receives a userdata rather than a
		// copied value.
		LuaScriptMgr.PushObject(L, obj.BagDetail);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua because its fields entry has no setter. The pushed value is the reference
	/// held by the model, so changes made to its contents from Lua go to the same object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Equips(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Equips");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Equips on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.Equips);
		return 1;
	}

	/// <summary>
	/// Readable and writable. set_Avatar further down assigns a Proto_p_human_avatar_info read from
	/// slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Avatar(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Avatar");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Avatar on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.Avatar);
		return 1;
	}

	/// <summary>
	/// Unlike the object getters, this one uses Push. The Push overload is chosen by the
	/// compile-time type of BodyPrefabId, so the value reaches Lua as a plain value rather than a
	/// wrapped object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_BodyPrefabId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BodyPrefabId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BodyPrefabId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.BodyPrefabId);
		return 1;
	}

	/// <summary>
	/// Same lookup and null check as get_BagDetail. HeadPrefabId is pushed by value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_HeadPrefabId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name HeadPrefabId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index HeadPrefabId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.HeadPrefabId);
		return 1;
	}

	/// <summary>
	/// Same lookup and null check. GunPrefabId is pushed by value through the Push overload that
	/// fits its declared type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GunPrefabId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GunPrefabId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GunPrefabId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.GunPrefabId);
		return 1;
	}

	/// <summary>
	/// Same lookup and null check. WingPrefabId is pushed by value; set_WingPrefabId is its write
	/// path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_WingPrefabId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name WingPrefabId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index WingPrefabId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.WingPrefabId);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua. There is no set_RoleId, and assigning RoleId from a script has no setter
	/// here to handle it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_RoleId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name RoleId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index RoleId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.RoleId);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua like RoleId. ProtoId is pushed through the Push overload that matches its
	/// declared type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ProtoId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ProtoId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ProtoId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.ProtoId);
		return 1;
	}

	/// <summary>
	/// Readable and writable. set_SceneId stores the value after casting it to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SceneId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name SceneId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index SceneId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.SceneId);
		return 1;
	}

	/// <summary>
	/// Readable and writable. set_SceneType takes its value from slot 3 and casts it to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SceneType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name SceneType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index SceneType on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.SceneType);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua. Force is pushed by value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Force(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Force");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Force on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Force);
		return 1;
	}

	/// <summary>
	/// One of three read-only coordinates, X, Y and Z, that are each read separately. A script that
	/// needs all three makes three calls, and each one repeats the lookup and null check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EnterPosX(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name EnterPosX");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index EnterPosX on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.EnterPosX);
		return 1;
	}

	/// <summary>
	/// Same pattern as get_EnterPosX, for the Y value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EnterPosY(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name EnterPosY");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index EnterPosY on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.EnterPosY);
		return 1;
	}

	/// <summary>
	/// Same pattern as get_EnterPosX, for the Z value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EnterPosZ(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name EnterPosZ");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index EnterPosZ on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.EnterPosZ);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua. Btscore is pushed by value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Btscore(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Btscore");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Btscore on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Btscore);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua. Name goes through the Push overload chosen by its declared type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Name(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Name");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Name on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Name);
		return 1;
	}

	/// <summary>
	/// Readable and writable. The matching setter truncates the incoming Lua number to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Lv(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Lv");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Lv on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Lv);
		return 1;
	}

	/// <summary>
	/// Vigour, VigourBuy and VigourCount are all read-only here. Their values are refreshed only
	/// through the model's own methods, for example OnVigourInfo further down.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Vigour(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Vigour");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Vigour on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Vigour);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua and pushed by value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_VigourBuy(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name VigourBuy");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index VigourBuy on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.VigourBuy);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua and pushed by value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_VigourCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name VigourCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index VigourCount on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.VigourCount);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua. VipLv is pushed by value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_VipLv(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name VipLv");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index VipLv on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.VipLv);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua. Exp is pushed by value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Exp(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Exp");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Exp on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Exp);
		return 1;
	}

	/// <summary>
	/// Uses Push rather than PushObject, so the overload that Lua receives is chosen by Weapon's
	/// declared type. Read-only here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Weapon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Weapon");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Weapon on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Weapon);
		return 1;
	}

	/// <summary>
	/// The four guild properties are all readable and writable. Their setters further down cast to
	/// int, to string and to sbyte.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GuildId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GuildId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GuildId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.GuildId);
		return 1;
	}

	/// <summary>
	/// Readable and writable. The matching setter reads slot 3 with GetString.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GuildName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GuildName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GuildName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.GuildName);
		return 1;
	}

	/// <summary>
	/// Readable and writable. The matching setter narrows the incoming number to sbyte.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GuildLv(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GuildLv");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GuildLv on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.GuildLv);
		return 1;
	}

	/// <summary>
	/// Readable and writable. The matching setter narrows the incoming number to sbyte.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GuildPost(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GuildPost");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GuildPost on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.GuildPost);
		return 1;
	}

	/// <summary>
	/// Readable and writable. The matching setter narrows the incoming number to sbyte.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Epos(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Epos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Epos on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Epos);
		return 1;
	}

	/// <summary>
	/// The only getter here that pushes through PushValue instead of Push or PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LevelUpEventParam(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LevelUpEventParam");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LevelUpEventParam on a nil value");
			}
		}

		LuaScriptMgr.PushValue(L, obj.LevelUpEventParam);
		return 1;
	}

	/// <summary>
	/// Readable and writable. The matching setter reads slot 3 as RoleConst.AUTO_FIGHT_STATE
	/// through GetNetObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_AutoFightState(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name AutoFightState");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index AutoFightState on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.AutoFightState);
		return 1;
	}

	/// <summary>
	/// Setter entry point for Avatar. Lua passes the object in slot 1 and the new value in slot 3;
	/// slot 2 is not read by any setter here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Avatar(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Avatar");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Avatar on a nil value");
			}
		}

		// GetNetObject is asked for a Proto_p_human_avatar_info at slot 3, and the result is cast
		// to that type before it is stored. The setter returns 0 because assignment leaves nothing
		// for Lua.
		obj.Avatar = (Proto_p_human_avatar_info)LuaScriptMgr.GetNetObject(L, 3, typeof(Proto_p_human_avatar_info));
		return 0;
	}

	/// <summary>
	/// Setter for BodyPrefabId. It uses the same object lookup and error messages as the getters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_BodyPrefabId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BodyPrefabId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BodyPrefabId on a nil value");
			}
		}

		// GetNumber yields a double, and the int cast truncates toward zero. For example, 12.9 is
		// stored as 12 and -3.7 as -3.
		obj.BodyPrefabId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_HeadPrefabId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name HeadPrefabId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index HeadPrefabId on a nil value");
			}
		}

		// The cast truncates toward zero in the same way as set_BodyPrefabId.
		obj.HeadPrefabId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GunPrefabId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GunPrefabId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GunPrefabId on a nil value");
			}
		}

		// The cast truncates toward zero in the same way as set_BodyPrefabId.
		obj.GunPrefabId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_WingPrefabId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name WingPrefabId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index WingPrefabId on a nil value");
			}
		}

		// The cast truncates toward zero in the same way as set_BodyPrefabId.
		obj.WingPrefabId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_SceneId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name SceneId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index SceneId on a nil value");
			}
		}

		// A Lua number such as 2001.0 becomes 2001. Any fractional part is dropped.
		obj.SceneId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_SceneType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name SceneType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index SceneType on a nil value");
			}
		}

		// The int cast drops any fractional part, as with SceneId.
		obj.SceneType = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Lv(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Lv");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Lv on a nil value");
			}
		}

		// Lv is assigned directly from the truncated number, for example 10.5 to 10. No other
		// RoleModel state is touched by this callback itself.
		obj.Lv = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GuildId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GuildId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GuildId on a nil value");
			}
		}

		// GuildId is stored as the int-truncated Lua number.
		obj.GuildId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GuildName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GuildName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GuildName on a nil value");
			}
		}

		// GetString reads slot 3 and assigns the result to GuildName directly.
		obj.GuildName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GuildLv(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GuildLv");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GuildLv on a nil value");
			}
		}

		// The double is narrowed straight to sbyte, whose range is -128 to 127. For example, 5.6
		// becomes 5. For a double outside that range, C# does not specify the result of this
		// conversion in an unchecked context.
		obj.GuildLv = (sbyte)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GuildPost(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GuildPost");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GuildPost on a nil value");
			}
		}

		// The narrowing to sbyte works as in set_GuildLv. An in-range value such as 3.0 is stored
		// as 3.
		obj.GuildPost = (sbyte)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Epos(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Epos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Epos on a nil value");
			}
		}

		// The narrowing to sbyte works as in set_GuildLv, so only -128 to 127 fits.
		obj.Epos = (sbyte)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LevelUpEventParam(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LevelUpEventParam");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LevelUpEventParam on a nil value");
			}
		}

		// Slot 3 is fetched as a LuaEventParams.LevelUpEventParam and stored. This gives scripts
		// the write path paired with ClearLevelUpEvenParam below.
		obj.LevelUpEventParam = (LuaEventParams.LevelUpEventParam)LuaScriptMgr.GetNetObject(L, 3, typeof(LuaEventParams.LevelUpEventParam));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_AutoFightState(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleModel obj = (RoleModel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name AutoFightState");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index AutoFightState on a nil value");
			}
		}

		// The value in slot 3 is requested from GetNetObject as the AUTO_FIGHT_STATE enum type and
		// then unboxed into the property.
		obj.AutoFightState = (RoleConst.AUTO_FIGHT_STATE)LuaScriptMgr.GetNetObject(L, 3, typeof(RoleConst.AUTO_FIGHT_STATE));
		return 0;
	}

	/// <summary>
	/// Every Parse wrapper here has the same shape: it takes exactly three stack values, the model
	/// and two strings, forwards them, and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ParseRoleCarrierConfig(IntPtr L)
	{
		// The count of 3 includes the RoleModel itself. A script must therefore call
		// role:ParseRoleCarrierConfig(a, b) or pass the model first;
		// role.ParseRoleCarrierConfig(a, b) has only two values and fails this check.
		LuaScriptMgr.CheckArgsCount(L, 3);
		// Unlike the property callbacks, method wrappers fetch the instance with GetNetObject
		// typed as RoleModel and do not check it for null here.
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// GetLuaString reads slots 2 and 3 in order, so the first Lua argument becomes arg0 and
		// the second becomes arg1.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.ParseRoleCarrierConfig(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ParseRoleBattleLevelConfig(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.ParseRoleBattleLevelConfig(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ParseRoleAttrFactor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.ParseRoleAttrFactor(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ParseRoleProto(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.ParseRoleProto(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Same two-string forwarding as ParseRoleCarrierConfig, with the same argument-count rule.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ParseConfig(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.ParseConfig(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ParseExpConfig(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.ParseExpConfig(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Lookup wrappers such as this one take one numeric key and push whatever object the model
	/// returns, wrapped by PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRoleProtoVo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// The Lua number is truncated to int before the lookup, so 1001.0 and 1001.7 both look up
		// 1001.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		RoleProtoVo o = obj.GetRoleProtoVo(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRoleProtoVoByOrderId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The returned RoleProtoVo is pushed as an object reference, so Lua works with the
		// instance the model returned.
		RoleProtoVo o = obj.GetRoleProtoVoByOrderId(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAttributeVo(IntPtr L)
	{
		// Three values are required: the model and two numbers. Both numbers are truncated to int
		// and passed in stack order as arg0 and arg1.
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		RoleAttributeVo o = obj.GetAttributeVo(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRoleExpConfig(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		RoleExpVo o = obj.GetRoleExpConfig(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCarrierVo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		CarrierVo o = obj.GetCarrierVo(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBattleLevelVo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		BattleLevelVo o = obj.GetBattleLevelVo(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// The Init and EnterSceneInfo wrappers take one protocol object from slot 2, hand it to the
	/// model and push nothing back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitRoleInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// Slot 2 must hold a Proto_S2C_Login_RoleBaseInfo userdata. The value GetNetObject returns
		// for that type is cast and passed on.
		Proto_S2C_Login_RoleBaseInfo arg0 = (Proto_S2C_Login_RoleBaseInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(Proto_S2C_Login_RoleBaseInfo));
		obj.InitRoleInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterSceneInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// The argument is fetched as Proto_S2C_Scene_Enter_scene and forwarded unchanged.
		Proto_S2C_Scene_Enter_scene arg0 = (Proto_S2C_Scene_Enter_scene)LuaScriptMgr.GetNetObject(L, 2, typeof(Proto_S2C_Scene_Enter_scene));
		obj.EnterSceneInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitRoleEquip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// The argument is fetched as Proto_S2C_Role_RetRolePanel and forwarded unchanged.
		Proto_S2C_Role_RetRolePanel arg0 = (Proto_S2C_Role_RetRolePanel)LuaScriptMgr.GetNetObject(L, 2, typeof(Proto_S2C_Role_RetRolePanel));
		obj.InitRoleEquip(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitRoleWeapon(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// Unlike the other Init wrappers, this one takes a number and not a protocol object. The
		// number is truncated to int before InitRoleWeapon.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.InitRoleWeapon(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitRoleBag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// The argument is fetched as Proto_S2C_Bag_RetBagInfo and forwarded to InitRoleBag.
		Proto_S2C_Bag_RetBagInfo arg0 = (Proto_S2C_Bag_RetBagInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(Proto_S2C_Bag_RetBagInfo));
		obj.InitRoleBag(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitRoleAttr(IntPtr L)
	{
		// Only the model is accepted, so passing any extra argument fails the count check of 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		obj.InitRoleAttr();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnVigourInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// The argument is typed as ProtoBase, the widest protocol type used here, so any value
		// that GetNetObject resolves as a ProtoBase is accepted.
		ProtoBase arg0 = (ProtoBase)LuaScriptMgr.GetNetObject(L, 2, typeof(ProtoBase));
		obj.OnVigourInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateRoleAttr(IntPtr L)
	{
		// Expects the model, an int key and a float value.
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The second number is narrowed from double to float, so values carry single precision.
		// For example, 0.1 is stored as the nearest float rather than the exact double.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		obj.UpdateRoleAttr(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRoleSuitAttr(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// The dictionary is pushed as one wrapped object and not converted to a Lua table, so
		// scripts read it through the C# Dictionary interface.
		System.Collections.Generic.Dictionary<int, float> o = obj.GetRoleSuitAttr();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one int key and returns a float that is pushed as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAttrFinalForLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		float o = obj.GetAttrFinalForLua(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAttrForLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The second argument reaches GetAttrForLua as a float narrowed from the Lua double, next
		// to the int-truncated key in slot 2.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		float o = obj.GetAttrForLua(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Same shape as GetAttrFinalForLua: one truncated int key in, one float pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAttrFinal(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		float o = obj.GetAttrFinal(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// One int key in, one float out. The result comes from the model's GetAttrFix.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAttrFix(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		float o = obj.GetAttrFix(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// One int key in, one float out. The result comes from the model's GetAttrPer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAttrPer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		float o = obj.GetAttrPer(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// One int key in, one float out. The result comes from the model's GetAttrFactor.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAttrFactor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		float o = obj.GetAttrFactor(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetItemAttrValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		// Slot 2 must resolve to a Proto_detailItemInfo, the same type that GetBagItemByPos and
		// GetEquip return. Lua can therefore pass an item obtained from those calls straight back
		// in here.
		Proto_detailItemInfo arg0 = (Proto_detailItemInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(Proto_detailItemInfo));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		System.Collections.Generic.Dictionary<int, float> o = obj.GetItemAttrValue(arg0, arg1);
		// The Dictionary<int, float> result is wrapped by PushObject in the same way as
		// GetRoleSuitAttr's result.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsRealGold(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj.IsRealGold(arg0);
		// The C# bool is pushed through the bool Push overload, so Lua receives a boolean rather
		// than a number.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one int key and pushes the int result from GetMoneyValue.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMoneyValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetMoneyValue(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The position is truncated to int, and the item returned by the model is pushed as a wrapped
	/// Proto_detailItemInfo.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBagItemByPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		Proto_detailItemInfo o = obj.GetBagItemByPos(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBagItemsById(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		System.Collections.Generic.List<Proto_detailItemInfo> o = obj.GetBagItemsById(arg0);
		// The List<Proto_detailItemInfo> is pushed whole as a wrapped object. Lua indexes it
		// through the C# list and not as a native Lua table.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Returns a count as an int, which is pushed as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBagItemNumById(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetBagItemNumById(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one int argument and pushes the Proto_detailItemInfo that GetEquip returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetEquip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		Proto_detailItemInfo o = obj.GetEquip(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one int argument and pushes the int count that GetEquipItemNumById returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetEquipItemNumById(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetEquipItemNumById(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only the model and pushes the int from GetBagRemaindNum.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBagRemaindNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		int o = obj.GetBagRemaindNum();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The Lua name and the C# method are both spelled ClearLevelUpEvenParam, which differs from
	/// the LevelUpEventParam property name. Scripts must use this exact spelling.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearLevelUpEvenParam(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		obj.ClearLevelUpEvenParam();
		return 0;
	}

	/// <summary>
	/// Forwards to the model's Destruct and pushes nothing. Later calls from Lua still go through
	/// the same userdata.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Destruct(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		obj.Destruct();
		return 0;
	}

	/// <summary>
	/// Takes only the model, forwards to StrengthRedPoint and returns no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StrengthRedPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		obj.StrengthRedPoint();
		return 0;
	}

	/// <summary>
	/// Takes only the model, forwards to InlayRedPoint and returns no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InlayRedPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RoleModel obj = (RoleModel)LuaScriptMgr.GetNetObject(L, 1, typeof(RoleModel));
		obj.InlayRedPoint();
		return 0;
	}

	/// <summary>
	/// Does not check the argument count or read the stack, so it works whether it is called with
	/// or without the object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the cached typeof(RoleModel) and not the runtime type of any instance, so every
		// call yields the same Type.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
}
