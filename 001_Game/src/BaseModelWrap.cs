/*
 * Exposes BaseModel to Lua. Register installs a library named BaseModel with three methods and one
 * field. Each callback reads its arguments from the Lua stack L and returns how many results it
 * pushed. New builds a model only when called with no arguments. The isInitData accessors take the
 * object from stack slot 1, and Destruct requires exactly one argument that converts to BaseModel.
 */
using System;
using LuaInterface;

public class BaseModelWrap
{
    public static LuaMethod[] regs = new LuaMethod[]
    {
        new LuaMethod("Destruct", Destruct),
        new LuaMethod("New", _CreateBaseModel),
        new LuaMethod("GetClassType", GetClassType),
    };

    static LuaField[] fields = new LuaField[]
    {
        new LuaField("isInitData", get_isInitData, set_isInitData),
    };

    static Type classType = typeof(BaseModel);

    public static void Register(IntPtr L)
    {
        LuaScriptMgr.RegisterLib(L, "BaseModel", typeof(BaseModel), regs, fields, typeof(object));
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int _CreateBaseModel(IntPtr L)
    {
        int count = LuaDLL.lua_gettop(L);

        // Any argument goes to the error branch instead, e.g. BaseModel.New(1) gives count 1.
        if (count == 0)
        {
            BaseModel obj = new BaseModel();
            LuaScriptMgr.PushObject(L, obj);
            // One result, the new object, was pushed.
            return 1;
        }
        else
        {
            LuaDLL.luaL_error(L, "invalid arguments to method: BaseModel.New");
        }

        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_isInitData(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        BaseModel obj = (BaseModel)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            // A Lua table in slot 1 gets the unknown-member message; anything else, such as nil,
            // gets the nil-index message.
            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name isInitData");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index isInitData on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.isInitData);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_isInitData(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        BaseModel obj = (BaseModel)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name isInitData");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index isInitData on a nil value");
            }
        }

        // Slot 3 holds the assigned value, while slot 1 is the object being written.
        obj.isInitData = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Destruct(IntPtr L)
    {
        // Exactly one argument, the model itself, is accepted.
        LuaScriptMgr.CheckArgsCount(L, 1);
        BaseModel obj = (BaseModel)LuaScriptMgr.GetNetObject(L, 1, typeof(BaseModel));
        obj.Destruct();
        return 0;
    }
}
