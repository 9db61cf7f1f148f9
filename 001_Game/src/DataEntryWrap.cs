/*
 * Exposes the static state and three load methods of DataEntry to Lua scripts as a library table
 * named "DataEntry". Register passes two tables to LuaScriptMgr.RegisterLib: regs maps Lua method
 * names to callbacks, and fields pairs each Lua field name with a getter and a setter callback. A
 * Lua read of a field runs the matching get_ callback, which pushes the current static value and
 * returns 1. A Lua write runs the set_ callback, which reads the new value from stack slot 3,
 * stores it into the DataEntry static member and returns 0. Because every field is a DataEntry
 * static, C# and Lua share one copy of each value, and Register must have run on a Lua state
 * before scripts there can use it.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static callbacks and tables. Every callback follows the Lua C-function contract: it
/// takes the state pointer, reads its arguments from the Lua stack, and returns how many results it
/// pushed.
/// </summary>
public class DataEntryWrap {
	/// <summary>
	/// MonoPInvokeCallback lets Mono ahead-of-time builds hand this static method to native Lua as
	/// a function pointer. Every callback in this class carries it, and any new callback needs it
	/// too, or native-to-managed calls can fail on AOT-only platforms.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDataEntry(IntPtr L) {
		// lua_gettop gives the number of values on the stack at entry, which is the number of
		// arguments Lua passed to New.
		int count = LuaDLL.lua_gettop(L);

		// Only the zero-argument form builds an object. DataEntry.New() gives count 0 and returns
		// the new instance. DataEntry:New() passes the table itself as an argument, so count is 1
		// and the call raises the error below.
		if (count == 0) {
			// The instance has no state of its own that this binding uses: every field and method
			// registered here goes through the DataEntry type, not through this object.
			DataEntry obj = new DataEntry();
			// PushObject leaves the new instance on top of the Lua stack. The return of 1 tells
			// Lua to take exactly that one value as the result.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		} else {
			// The message names DataEntry.New, the Lua-facing name registered in regs, rather than
			// the C# callback name, so script authors see the call they wrote.
			LuaDLL.luaL_error(L, "invalid arguments to method: DataEntry.New");
		}

		// Reports no results to Lua for the error path.
		return 0;
	}

	/// <summary>
	/// Gives Lua access to the System.Type object for DataEntry, read from classType at call time.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) {
		// Uses Push rather than PushObject for the Type value, and pushes one value, hence the
		// return of 1.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Must run once per Lua state before any script touches DataEntry; until then the global table
	/// and its fields do not exist on that state.
	/// </summary>
	public static void Register(IntPtr L) {
		// The string "DataEntry" is the Lua-side name, regs supplies the callable methods, and
		// fields supplies the property accessors. typeof(object) is passed as the base type for
		// the registered type.
		LuaScriptMgr.RegisterLib(L, "DataEntry", typeof(DataEntry), regs, fields, typeof(object));
	}

	/// <summary>
	/// Each entry maps a Lua method name to a callback. The strings, not the C# method names, are
	/// what scripts call, so renaming a string breaks every script that uses the old name. The
	/// array is public, unlike fields.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[] {
		new LuaMethod("ThirdLoad", ThirdLoad),
		new LuaMethod("SecondLoad", SecondLoad),
		new LuaMethod("ParseConfigsSkill", ParseConfigsSkill),
		new LuaMethod("New", _CreateDataEntry),
		new LuaMethod("GetClassType", GetClassType)
	};

	/// <summary>
	/// Each entry pairs a Lua field name with its getter and setter. Both callbacks in an entry
	/// must touch the same DataEntry member, or a write through one name would be read back through
	/// another. The two bool flags at the end use Push and GetBoolean instead of the object calls
	/// used for the models.
	/// </summary>
	static LuaField[] fields = new LuaField[] {
		new LuaField("roleModel", get_roleModel, set_roleModel),
		new LuaField("fsmModel", get_fsmModel, set_fsmModel),
		new LuaField("skillModel", get_skillModel, set_skillModel),
		new LuaField("skillsModel", get_skillsModel, set_skillsModel),
		new LuaField("buffModel", get_buffModel, set_buffModel),
		new LuaField("triggerModel", get_triggerModel, set_triggerModel),
		new LuaField("monsterModel", get_monsterModel, set_monsterModel),
		new LuaField("sceneModel", get_sceneModel, set_sceneModel),
		new LuaField("taskModel", get_taskModel, set_taskModel),
		new LuaField("itemModel", get_itemModel, set_itemModel),
		new LuaField("bagModel", get_bagModel, set_bagModel),
		new LuaField("npcModel", get_npcModel, set_npcModel),
		new LuaField("sceneObjModel", get_sceneObjModel, set_sceneObjModel),
		new LuaField("doorModel", get_doorModel, set_doorModel),
		new LuaField("dropModel", get_dropModel, set_dropModel),
		new LuaField("friendModel", get_friendModel, set_friendModel),
		new LuaField("weaponModel", get_weaponModel, set_weaponModel),
		new LuaField("itemStrenModel", get_itemStrenModel, set_itemStrenModel),
		new LuaField("copyAwardModel", get_copyAwardModel, set_copyAwardModel),
		new LuaField("stageModel", get_stageModel, set_stageModel),
		new LuaField("chatModel", get_chatModel, set_chatModel),
		new LuaField("itemRecipeModel", get_itemRecipeModel, set_itemRecipeModel),
		new LuaField("itemStarModel", get_itemStarModel, set_itemStarModel),
		new LuaField("blockModel", get_blockModel, set_blockModel),
		new LuaField("areaTriggerModel", get_areaTriggerModel, set_areaTriggerModel),
		new LuaField("noticeModel", get_noticeModel, set_noticeModel),
		new LuaField("itemSuitModel", get_itemSuitModel, set_itemSuitModel),
		new LuaField("preLoadModel", get_preLoadModel, set_preLoadModel),
		new LuaField("loginModel", get_loginModel, set_loginModel),
		new LuaField("battleTypeModel", get_battleTypeModel, set_battleTypeModel),
		new LuaField("scheduleModel", get_scheduleModel, set_scheduleModel),
		new LuaField("equipNoticeModel", get_equipNoticeModel, set_equipNoticeModel),
		new LuaField("itemStrenPosModel", get_itemStrenPosModel, set_itemStrenPosModel),
		new LuaField("tradeModel", get_tradeModel, set_tradeModel),
		new LuaField("signModel", get_signModel, set_signModel),
		new LuaField("teamModel", get_teamModel, set_teamModel),
		new LuaField("collectModel", get_collectModel, set_collectModel),
		new LuaField("objEffectModel", get_objEffectModel, set_objEffectModel),
		new LuaField("societyModel", get_societyModel, set_societyModel),
		new LuaField("messageTipModel", get_messageTipModel, set_messageTipModel),
		new LuaField("mineModel", get_mineModel, set_mineModel),
		new LuaField("canBreakModel", get_canBreakModel, set_canBreakModel),
		new LuaField("authorityModel", get_authorityModel, set_authorityModel),
		new LuaField("skillRoleModel", get_skillRoleModel, set_skillRoleModel),
		new LuaField("flagTowerModel", get_flagTowerModel, set_flagTowerModel),
		new LuaField("itemEnchantModel", get_itemEnchantModel, set_itemEnchantModel),
		new LuaField("towerModel", get_towerModel, set_towerModel),
		new LuaField("lvParamModel", get_lvParamModel, set_lvParamModel),
		new LuaField("funcModel", get_funcModel, set_funcModel),
		new LuaField("loadingModel", get_loadingModel, set_loadingModel),
		new LuaField("skillSummonModel", get_skillSummonModel, set_skillSummonModel),
		new LuaField("pataModel", get_pataModel, set_pataModel),
		new LuaField("storyModel", get_storyModel, set_storyModel),
		new LuaField("gestureModel", get_gestureModel, set_gestureModel),
		new LuaField("itemStrenLvModel", get_itemStrenLvModel, set_itemStrenLvModel),
		new LuaField("itemStrenRatioModel", get_itemStrenRatioModel, set_itemStrenRatioModel),
		new LuaField("itemStrenMaxLvModel", get_itemStrenMaxLvModel, set_itemStrenMaxLvModel),
		new LuaField("explosiveModel", get_explosiveModel, set_explosiveModel),
		new LuaField("constantTrapModel", get_constantTrapModel, set_constantTrapModel),
		new LuaField("stateModel", get_stateModel, set_stateModel),
		new LuaField("pickableBuffModel", get_pickableBuffModel, set_pickableBuffModel),
		new LuaField("cameraTriggerModel", get_cameraTriggerModel, set_cameraTriggerModel),
		new LuaField("itemCultivationModel", get_itemCultivationModel, set_itemCultivationModel),
		new LuaField("itemSlotModel", get_itemSlotModel, set_itemSlotModel),
		new LuaField("teamTypeModel", get_teamTypeModel, set_teamTypeModel),
		new LuaField("arenaModel", get_arenaModel, set_arenaModel),
		new LuaField("arenaDailyRewordModel", get_arenaDailyRewordModel, set_arenaDailyRewordModel),
		new LuaField("equipCombineModel", get_equipCombineModel, set_equipCombineModel),
		new LuaField("vigourModel", get_vigourModel, set_vigourModel),
		new LuaField("vigourRecovModel", get_vigourRecovModel, set_vigourRecovModel),
		new LuaField("fashionModel", get_fashionModel, set_fashionModel),
		new LuaField("nickModel", get_nickModel, set_nickModel),
		new LuaField("activeModel", get_activeModel, set_activeModel),
		new LuaField("soundModel", get_soundModel, set_soundModel),
		new LuaField("tower5v5Model", get_tower5v5Model, set_tower5v5Model),
		new LuaField("exchangeCodeModel", get_exchangeCodeModel, set_exchangeCodeModel),
		new LuaField("redPointModel", get_redPointModel, set_redPointModel),
		new LuaField("m_SecondLoaded", get_m_SecondLoaded, set_m_SecondLoaded),
		new LuaField("m_ThirdLoaded", get_m_ThirdLoaded, set_m_ThirdLoaded),
	};

	/// <summary>
	/// Static field initializers run before any static method of the class can be invoked.
	/// GetClassType therefore always sees this set, even though it is declared after regs and
	/// fields.
	/// </summary>
	static Type classType = typeof(DataEntry);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_roleModel(IntPtr L) {
		// Reads DataEntry.roleModel at the moment of the call, not at registration. A model
		// replaced later, from C# or through set_roleModel, is what the next Lua read receives.
		LuaScriptMgr.PushObject(L, DataEntry.roleModel);
		// One value was pushed, so one result is returned. Returning a different number would make
		// Lua take the wrong slice of the stack.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fsmModel(IntPtr L) {
		// Same read-at-call-time pattern as get_roleModel. Every model getter in this class
		// differs only in which DataEntry static member it pushes.
		LuaScriptMgr.PushObject(L, DataEntry.fsmModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.skillModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillsModel(IntPtr L) {
		// skillsModel and skillModel are separate DataEntry members whose names differ by one
		// letter. This getter reads the plural one, matching the "skillsModel" string in fields.
		LuaScriptMgr.PushObject(L, DataEntry.skillsModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_buffModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.buffModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_triggerModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.triggerModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_monsterModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.monsterModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sceneModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.sceneModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_taskModel(IntPtr L) {
		// Nothing is cached on the Lua side by this callback. Each access of DataEntry.taskModel
		// from a script crosses into C# and pushes the current reference again.
		LuaScriptMgr.PushObject(L, DataEntry.taskModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bagModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.bagModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_npcModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.npcModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sceneObjModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.sceneObjModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_doorModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.doorModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dropModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.dropModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_friendModel(IntPtr L) {
		// The getter takes no arguments from the stack and ignores whatever Lua placed there, so
		// the field read behaves the same however it is reached.
		LuaScriptMgr.PushObject(L, DataEntry.friendModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_weaponModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.weaponModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemStrenModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemStrenModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_copyAwardModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.copyAwardModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stageModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.stageModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_chatModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.chatModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemRecipeModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemRecipeModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemStarModel(IntPtr L) {
		// Like the other model getters, it pushes the reference itself, not a copy, so a script
		// that mutates the pushed model changes the object C# code sees through
		// DataEntry.itemStarModel.
		LuaScriptMgr.PushObject(L, DataEntry.itemStarModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_blockModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.blockModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_areaTriggerModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.areaTriggerModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_noticeModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.noticeModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemSuitModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemSuitModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_preLoadModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.preLoadModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_loginModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.loginModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_battleTypeModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.battleTypeModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scheduleModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.scheduleModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_equipNoticeModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.equipNoticeModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemStrenPosModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemStrenPosModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tradeModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.tradeModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_signModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.signModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_teamModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.teamModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_collectModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.collectModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_objEffectModel(IntPtr L) {
		// Pushes DataEntry.objEffectModel. Its setter stores an AppeaEffectModel, so the object
		// Lua receives here is of that type, not of a type named after the field.
		LuaScriptMgr.PushObject(L, DataEntry.objEffectModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_societyModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.societyModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_messageTipModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.messageTipModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mineModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.mineModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_canBreakModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.canBreakModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_authorityModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.authorityModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillRoleModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.skillRoleModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flagTowerModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.flagTowerModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemEnchantModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemEnchantModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_towerModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.towerModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lvParamModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.lvParamModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funcModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.funcModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_loadingModel(IntPtr L) {
		// Pushes DataEntry.loadingModel. Its setter casts to LoadingTipsModel, so that is the C#
		// type a script works with through the "loadingModel" field.
		LuaScriptMgr.PushObject(L, DataEntry.loadingModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillSummonModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.skillSummonModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pataModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.pataModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_storyModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.storyModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gestureModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.gestureModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemStrenLvModel(IntPtr L) {
		// One of three strengthening-related members (level, ratio and max level) exposed side by
		// side. Each has its own getter and setter, and the names must stay paired in fields.
		LuaScriptMgr.PushObject(L, DataEntry.itemStrenLvModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemStrenRatioModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemStrenRatioModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemStrenMaxLvModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemStrenMaxLvModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_explosiveModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.explosiveModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_constantTrapModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.constantTrapModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stateModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.stateModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pickableBuffModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.pickableBuffModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cameraTriggerModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.cameraTriggerModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemCultivationModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemCultivationModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemSlotModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.itemSlotModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_teamTypeModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.teamTypeModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_arenaModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.arenaModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_arenaDailyRewordModel(IntPtr L) {
		// The Lua-side name keeps the spelling "arenaDailyRewordModel" exactly as the C# member
		// does. A script that spells it differently reaches no field registered here.
		LuaScriptMgr.PushObject(L, DataEntry.arenaDailyRewordModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_equipCombineModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.equipCombineModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_vigourModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.vigourModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_vigourRecovModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.vigourRecovModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fashionModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.fashionModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nickModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.nickModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_activeModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.activeModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_soundModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.soundModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tower5v5Model(IntPtr L) {
		// The member name begins with a word and contains digits, so it is valid as a Lua
		// identifier, and scripts can use DataEntry.tower5v5Model with dot syntax.
		LuaScriptMgr.PushObject(L, DataEntry.tower5v5Model);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_exchangeCodeModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.exchangeCodeModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_redPointModel(IntPtr L) {
		LuaScriptMgr.PushObject(L, DataEntry.redPointModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_SecondLoaded(IntPtr L) {
		// The two load flags are bools, so they go through Push instead of PushObject and arrive
		// in Lua as boolean values.
		LuaScriptMgr.Push(L, DataEntry.m_SecondLoaded);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_ThirdLoaded(IntPtr L) {
		// Reports the current value of DataEntry.m_ThirdLoaded. Nothing in this binding changes
		// the flag except set_m_ThirdLoaded, so any other update happens in DataEntry's own code.
		LuaScriptMgr.Push(L, DataEntry.m_ThirdLoaded);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_roleModel(IntPtr L) {
		// Slot 3 holds the assigned value; slots 1 and 2 are not read by this setter. The explicit
		// cast throws InvalidCastException if GetNetObject returns a non-null object of another
		// type.
		DataEntry.roleModel = (RoleModel)LuaScriptMgr.GetNetObject(L, 3, typeof(RoleModel));
		// A setter pushes nothing back to Lua, so it returns 0.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fsmModel(IntPtr L) {
		DataEntry.fsmModel = (FSMModel)LuaScriptMgr.GetNetObject(L, 3, typeof(FSMModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_skillModel(IntPtr L) {
		// Assigning here replaces the shared static reference for every C# caller at once. Code
		// that already holds the old SkillModel object keeps the old one.
		DataEntry.skillModel = (SkillModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SkillModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_skillsModel(IntPtr L) {
		// Writes the plural member, matching the "skillsModel" entry. Pairing this setter with
		// get_skillModel by mistake would make the field read back a different object than was
		// written.
		DataEntry.skillsModel = (SkillsModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SkillsModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_buffModel(IntPtr L) {
		DataEntry.buffModel = (BuffModel)LuaScriptMgr.GetNetObject(L, 3, typeof(BuffModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_triggerModel(IntPtr L) {
		DataEntry.triggerModel = (TriggerModel)LuaScriptMgr.GetNetObject(L, 3, typeof(TriggerModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_monsterModel(IntPtr L) {
		DataEntry.monsterModel = (MonsterModel)LuaScriptMgr.GetNetObject(L, 3, typeof(MonsterModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sceneModel(IntPtr L) {
		DataEntry.sceneModel = (SceneModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SceneModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_taskModel(IntPtr L) {
		DataEntry.taskModel = (TaskModel)LuaScriptMgr.GetNetObject(L, 3, typeof(TaskModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemModel(IntPtr L) {
		// Same slot-3, cast-and-store pattern as set_roleModel, with ItemModel as both the
		// requested type and the cast target. The two must name the same type, or the cast can
		// fail after GetNetObject succeeds.
		DataEntry.itemModel = (ItemModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bagModel(IntPtr L) {
		DataEntry.bagModel = (BagModel)LuaScriptMgr.GetNetObject(L, 3, typeof(BagModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_npcModel(IntPtr L) {
		DataEntry.npcModel = (NpcModel)LuaScriptMgr.GetNetObject(L, 3, typeof(NpcModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sceneObjModel(IntPtr L) {
		DataEntry.sceneObjModel = (SceneObjModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SceneObjModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_doorModel(IntPtr L) {
		DataEntry.doorModel = (DoorModel)LuaScriptMgr.GetNetObject(L, 3, typeof(DoorModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dropModel(IntPtr L) {
		DataEntry.dropModel = (DropModel)LuaScriptMgr.GetNetObject(L, 3, typeof(DropModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_friendModel(IntPtr L) {
		DataEntry.friendModel = (FriendModel)LuaScriptMgr.GetNetObject(L, 3, typeof(FriendModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_weaponModel(IntPtr L) {
		DataEntry.weaponModel = (WeaponModel)LuaScriptMgr.GetNetObject(L, 3, typeof(WeaponModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemStrenModel(IntPtr L) {
		// The type passed to GetNetObject and the cast both name ItemStrenModel, matching the
		// declared type of DataEntry.itemStrenModel as the assignment requires.
		DataEntry.itemStrenModel = (ItemStrenModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemStrenModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_copyAwardModel(IntPtr L) {
		DataEntry.copyAwardModel = (CopyAwardModel)LuaScriptMgr.GetNetObject(L, 3, typeof(CopyAwardModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stageModel(IntPtr L) {
		DataEntry.stageModel = (StageModel)LuaScriptMgr.GetNetObject(L, 3, typeof(StageModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_chatModel(IntPtr L) {
		DataEntry.chatModel = (ChatModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ChatModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemRecipeModel(IntPtr L) {
		DataEntry.itemRecipeModel = (ItemRecipeModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemRecipeModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemStarModel(IntPtr L) {
		DataEntry.itemStarModel = (ItemStarModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemStarModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_blockModel(IntPtr L) {
		DataEntry.blockModel = (BlockModel)LuaScriptMgr.GetNetObject(L, 3, typeof(BlockModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_areaTriggerModel(IntPtr L) {
		DataEntry.areaTriggerModel = (AreaTriggerModel)LuaScriptMgr.GetNetObject(L, 3, typeof(AreaTriggerModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_noticeModel(IntPtr L) {
		DataEntry.noticeModel = (NoticeModel)LuaScriptMgr.GetNetObject(L, 3, typeof(NoticeModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemSuitModel(IntPtr L) {
		DataEntry.itemSuitModel = (ItemSuitModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemSuitModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_preLoadModel(IntPtr L) {
		DataEntry.preLoadModel = (PreLoadModel)LuaScriptMgr.GetNetObject(L, 3, typeof(PreLoadModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_loginModel(IntPtr L) {
		DataEntry.loginModel = (LoginModel)LuaScriptMgr.GetNetObject(L, 3, typeof(LoginModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_battleTypeModel(IntPtr L) {
		DataEntry.battleTypeModel = (BattleTypeModel)LuaScriptMgr.GetNetObject(L, 3, typeof(BattleTypeModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_scheduleModel(IntPtr L) {
		DataEntry.scheduleModel = (ScheduleModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ScheduleModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_equipNoticeModel(IntPtr L) {
		DataEntry.equipNoticeModel = (EquipNoticeModel)LuaScriptMgr.GetNetObject(L, 3, typeof(EquipNoticeModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemStrenPosModel(IntPtr L) {
		DataEntry.itemStrenPosModel = (ItemStrenPosModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemStrenPosModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tradeModel(IntPtr L) {
		DataEntry.tradeModel = (TradeModel)LuaScriptMgr.GetNetObject(L, 3, typeof(TradeModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_signModel(IntPtr L) {
		DataEntry.signModel = (SignModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SignModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_teamModel(IntPtr L) {
		DataEntry.teamModel = (TeamModel)LuaScriptMgr.GetNetObject(L, 3, typeof(TeamModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_collectModel(IntPtr L) {
		DataEntry.collectModel = (CollectModel)LuaScriptMgr.GetNetObject(L, 3, typeof(CollectModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_objEffectModel(IntPtr L) {
		// The field name says objEffectModel but the stored type is AppeaEffectModel. Keep the
		// typeof and the cast in line with the declared type of DataEntry.objEffectModel, whatever
		// the field is called.
		DataEntry.objEffectModel = (AppeaEffectModel)LuaScriptMgr.GetNetObject(L, 3, typeof(AppeaEffectModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_societyModel(IntPtr L) {
		DataEntry.societyModel = (SocietyModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SocietyModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_messageTipModel(IntPtr L) {
		DataEntry.messageTipModel = (MessageTipModel)LuaScriptMgr.GetNetObject(L, 3, typeof(MessageTipModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mineModel(IntPtr L) {
		DataEntry.mineModel = (MineModel)LuaScriptMgr.GetNetObject(L, 3, typeof(MineModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_canBreakModel(IntPtr L) {
		DataEntry.canBreakModel = (CanBreakModel)LuaScriptMgr.GetNetObject(L, 3, typeof(CanBreakModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_authorityModel(IntPtr L) {
		DataEntry.authorityModel = (AuthorityModel)LuaScriptMgr.GetNetObject(L, 3, typeof(AuthorityModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_skillRoleModel(IntPtr L) {
		DataEntry.skillRoleModel = (SkillRoleModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SkillRoleModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flagTowerModel(IntPtr L) {
		DataEntry.flagTowerModel = (FlagTowerModel)LuaScriptMgr.GetNetObject(L, 3, typeof(FlagTowerModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemEnchantModel(IntPtr L) {
		DataEntry.itemEnchantModel = (ItemEnchantModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemEnchantModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_towerModel(IntPtr L) {
		DataEntry.towerModel = (TowerModel)LuaScriptMgr.GetNetObject(L, 3, typeof(TowerModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lvParamModel(IntPtr L) {
		DataEntry.lvParamModel = (LvParamModel)LuaScriptMgr.GetNetObject(L, 3, typeof(LvParamModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funcModel(IntPtr L) {
		DataEntry.funcModel = (FuncModel)LuaScriptMgr.GetNetObject(L, 3, typeof(FuncModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_loadingModel(IntPtr L) {
		// loadingModel holds a LoadingTipsModel. The Lua field name and the C# type name differ,
		// so search by member name, not by type name, when tracing its uses.
		DataEntry.loadingModel = (LoadingTipsModel)LuaScriptMgr.GetNetObject(L, 3, typeof(LoadingTipsModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_skillSummonModel(IntPtr L) {
		DataEntry.skillSummonModel = (SkillSummonModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SkillSummonModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pataModel(IntPtr L) {
		DataEntry.pataModel = (PataModel)LuaScriptMgr.GetNetObject(L, 3, typeof(PataModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_storyModel(IntPtr L) {
		DataEntry.storyModel = (StoryModel)LuaScriptMgr.GetNetObject(L, 3, typeof(StoryModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gestureModel(IntPtr L) {
		DataEntry.gestureModel = (GestureModel)LuaScriptMgr.GetNetObject(L, 3, typeof(GestureModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemStrenLvModel(IntPtr L) {
		DataEntry.itemStrenLvModel = (ItemStrenLvModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemStrenLvModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemStrenRatioModel(IntPtr L) {
		DataEntry.itemStrenRatioModel = (ItemStrenRatioModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemStrenRatioModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemStrenMaxLvModel(IntPtr L) {
		// Requests and casts to ItemStrenMaxLvModel. This is distinct from the ItemStrenLvModel
		// and ItemStrenRatioModel members set just above.
		DataEntry.itemStrenMaxLvModel = (ItemStrenMaxLvModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemStrenMaxLvModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_explosiveModel(IntPtr L) {
		DataEntry.explosiveModel = (ExplosiveModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ExplosiveModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_constantTrapModel(IntPtr L) {
		DataEntry.constantTrapModel = (ConstantTrapModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ConstantTrapModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stateModel(IntPtr L) {
		DataEntry.stateModel = (StateModel)LuaScriptMgr.GetNetObject(L, 3, typeof(StateModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pickableBuffModel(IntPtr L) {
		DataEntry.pickableBuffModel = (PickableBuffModel)LuaScriptMgr.GetNetObject(L, 3, typeof(PickableBuffModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cameraTriggerModel(IntPtr L) {
		DataEntry.cameraTriggerModel = (CameraTriggerModel)LuaScriptMgr.GetNetObject(L, 3, typeof(CameraTriggerModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemCultivationModel(IntPtr L) {
		DataEntry.itemCultivationModel = (ItemCultivationModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemCultivationModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemSlotModel(IntPtr L) {
		DataEntry.itemSlotModel = (ItemSlotModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemSlotModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_teamTypeModel(IntPtr L) {
		DataEntry.teamTypeModel = (TeamTypeModel)LuaScriptMgr.GetNetObject(L, 3, typeof(TeamTypeModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_arenaModel(IntPtr L) {
		DataEntry.arenaModel = (ArenaModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ArenaModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_arenaDailyRewordModel(IntPtr L) {
		// Stores into DataEntry.arenaDailyRewordModel using the same spelling as the field entry
		// and the getter. All three must change together if the member is renamed.
		DataEntry.arenaDailyRewordModel = (ArenaDailyRewordModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ArenaDailyRewordModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_equipCombineModel(IntPtr L) {
		DataEntry.equipCombineModel = (EquipCombineModel)LuaScriptMgr.GetNetObject(L, 3, typeof(EquipCombineModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_vigourModel(IntPtr L) {
		DataEntry.vigourModel = (VigourModel)LuaScriptMgr.GetNetObject(L, 3, typeof(VigourModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_vigourRecovModel(IntPtr L) {
		DataEntry.vigourRecovModel = (VigourRecovModel)LuaScriptMgr.GetNetObject(L, 3, typeof(VigourRecovModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fashionModel(IntPtr L) {
		DataEntry.fashionModel = (FashionModel)LuaScriptMgr.GetNetObject(L, 3, typeof(FashionModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nickModel(IntPtr L) {
		DataEntry.nickModel = (NickModel)LuaScriptMgr.GetNetObject(L, 3, typeof(NickModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_activeModel(IntPtr L) {
		DataEntry.activeModel = (ActiveModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ActiveModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_soundModel(IntPtr L) {
		DataEntry.soundModel = (SoundModel)LuaScriptMgr.GetNetObject(L, 3, typeof(SoundModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tower5v5Model(IntPtr L) {
		// Same cast-and-store pattern, for the Tower5v5Model member exposed as "tower5v5Model".
		DataEntry.tower5v5Model = (Tower5v5Model)LuaScriptMgr.GetNetObject(L, 3, typeof(Tower5v5Model));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_exchangeCodeModel(IntPtr L) {
		DataEntry.exchangeCodeModel = (ExchangeCodeModel)LuaScriptMgr.GetNetObject(L, 3, typeof(ExchangeCodeModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_redPointModel(IntPtr L) {
		// The last model setter. Any new model field needs a getter, a setter and a fields entry
		// added together, following this shape.
		DataEntry.redPointModel = (RedPointModel)LuaScriptMgr.GetNetObject(L, 3, typeof(RedPointModel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_SecondLoaded(IntPtr L) {
		// Reads slot 3 as a bool through GetBoolean rather than GetNetObject, so no cast is
		// needed. The flag is exposed for writes as well as reads.
		DataEntry.m_SecondLoaded = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_ThirdLoaded(IntPtr L) {
		// Lets a script set DataEntry.m_ThirdLoaded directly. This binding does not tie the flag
		// to whether ThirdLoad has actually been called.
		DataEntry.m_ThirdLoaded = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ThirdLoad(IntPtr L) {
		// Passes an expected count of 0, so DataEntry.ThirdLoad() is the intended Lua call. With
		// colon syntax, DataEntry:ThirdLoad() would pass one argument.
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Runs the C# load step synchronously inside the Lua call, so the script resumes only
		// after DataEntry.ThirdLoad returns.
		DataEntry.ThirdLoad();
		// The load returns nothing to Lua, so the callback reports zero results.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SecondLoad(IntPtr L) {
		// Same zero-argument check as ThirdLoad. This binding imposes no order between SecondLoad
		// and ThirdLoad; any ordering rule is up to DataEntry or the calling script.
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Calls DataEntry.SecondLoad on the shared static state; the results are seen afterwards
		// through the model fields above.
		DataEntry.SecondLoad();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseConfigsSkill(IntPtr L) {
		// Takes no arguments from Lua. The skill config parsing works only on what DataEntry
		// itself reads, not on anything the script supplies.
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Runs DataEntry.ParseConfigsSkill synchronously and returns nothing to the script. Any
		// parsed data is reached afterwards through the skill-related fields.
		DataEntry.ParseConfigsSkill();
		return 0;
	}
}
