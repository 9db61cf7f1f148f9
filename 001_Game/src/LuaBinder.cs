/*
 * Registers the C# classes that Lua may use, once, when the Lua state starts (LuaScriptMgr's
 * constructor calls Bind).
 */
using System;

/// <summary>
/// Bind calls Register on every wrapper in turn against the same Lua state L. Each call adds that
/// class's methods and fields under its Lua name.
/// </summary>
public static class LuaBinder
{
    public static void Bind(IntPtr L)
    {
        // BaseModelWrap is registered before LoginModelWrap and RoleModelWrap, and LoginModelWrap
        // names BaseModel as its base type.
        BaseModelWrap.Register(L);
        DataEntryWrap.Register(L);
        RoleModelWrap.Register(L);
        Engine_ProtocolMediatorWrap.Register(L);
        Engine_ResourceManagerWrap.Register(L);
        UtilsForLuaWrap.Register(L);
        DoTweenForLuaWrap.Register(L);
        LuaLib_LuaExtendLibWrap.Register(L);
        UGUIExtend_UGUIComponentTypeWrap.Register(L);
        AccountConfigWrap.Register(L);
        Engine_NetSocketManagerWrap.Register(L);
        Game_GlobalWrap.Register(L);
        LoginModelWrap.Register(L);
        ProtoRequestWrap.Register(L);
        Proto_S2C_Login_LoginWrap.Register(L);
        Proto_p_login_infoWrap.Register(L);
        RandomNameWrap.Register(L);
        ServerConfigWrap.Register(L);
        // Each closed generic type is a distinct Type, so this Dictionary and this List each need
        // a wrapper of their own.
        System_Collections_Generic_Dictionary_uint_ServerConfigWrap.Register(L);
        System_Collections_Generic_List_Proto_p_login_infoWrap.Register(L);
    }
}
