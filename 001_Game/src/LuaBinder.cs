/*
 * Registers the C# classes that Lua may use, once, when the Lua state starts (LuaScriptMgr's
 * constructor calls Bind).
 */
using System;

public static class LuaBinder
{
    public static void Bind(IntPtr L)
    {
        BaseModelWrap.Register(L);
        DataEntryWrap.Register(L);
        RoleModelWrap.Register(L);
        Engine_ProtocolMediatorWrap.Register(L);
        Engine_ResourceManagerWrap.Register(L);
        UtilsForLuaWrap.Register(L);
        DoTweenForLuaWrap.Register(L);
        LuaLib_LuaExtendLibWrap.Register(L);
        UGUIExtend_UGUIComponentTypeWrap.Register(L);
    }
}
