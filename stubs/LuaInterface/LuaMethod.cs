// Part of the stand-in for uLua (LuaInterface) over KeraLua: the registration records the *Wrap classes fill.
using System;
using LuaInterface;

/// <summary>A function a wrap exposes to Lua under a name (RegisterLib puts it in the class table).</summary>
public struct LuaMethod
{
    public string name;
    public LuaCSFunction func;

    public LuaMethod(string str, LuaCSFunction f)
    {
        name = str;
        func = f;
    }
}

/// <summary>A field or property a wrap exposes: the getter pushes the value, the setter reads it from slot 3.</summary>
public struct LuaField
{
    public string name;
    public LuaCSFunction getter;
    public LuaCSFunction setter;

    public LuaField(string str, LuaCSFunction g, LuaCSFunction s)
    {
        name = str;
        getter = g;
        setter = s;
    }
}

/// <summary>Marks a callback that native code calls; an AOT hint only, nothing reads it here.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type t)
    {
    }
}
