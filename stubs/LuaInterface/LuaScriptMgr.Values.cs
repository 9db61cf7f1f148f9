// Part of the stand-in for uLua (LuaInterface) over KeraLua: moving values between the Lua stack and C#.
using System;
using System.Linq.Expressions;
using System.Reflection;
using LuaInterface;
using UnityEngine;
using KLua = KeraLua.Lua;
using LuaRegistry = KeraLua.LuaRegistry;
using LuaType = KeraLua.LuaType;

public partial class LuaScriptMgr
{
    // ---- C# -> Lua: integral values as Lua integers, float/double as numbers, objects as userdata ----

    public static void Push(IntPtr L, bool b)
    {
        State(L).PushBoolean(b);
    }

    public static void Push(IntPtr L, int n)
    {
        // Pushes a Lua integer, so math.type reports "integer" and integer arithmetic wraps on
        // overflow; under uLua, whose numbers are all doubles, an int arrives as a float.
        State(L).PushInteger(n);
    }

    public static void Push(IntPtr L, float n)
    {
        // A whole float keeps the float subtype in this Lua, so tostring of 3f gives "3.0"; uLua's
        // doubles print the same value as "3".
        State(L).PushNumber(n);
    }

    public static void Push(IntPtr L, string s)
    {
        PushVar(State(L), s);
    }

    public static void Push(IntPtr L, Type t)
    {
        PushVar(State(L), t);
    }

    /// <summary>A destroyed object (== null) arrives as nil.</summary>
    public static void Push(IntPtr L, UnityEngine.Object o)
    {
        PushVar(State(L), o);
    }

    /// <summary>A table {x, y, z}.</summary>
    public static void Push(IntPtr L, Vector3 v)
    {
        PushVar(State(L), v);
    }

    public static void Push(IntPtr L, Delegate d)
    {
        PushVar(State(L), d);
    }

    public static void Push(IntPtr L, object o)
    {
        PushVar(State(L), o);
    }

    public static void PushObject(IntPtr L, object o)
    {
        PushVar(State(L), o);
    }

    public static void PushValue(IntPtr L, object o)
    {
        PushVar(State(L), o);
    }

    /// <summary>An array as a Lua table, its items from index 1.</summary>
    public static void PushArray(IntPtr L, Array array)
    {
        KLua lua = State(L);
        if (array == null)
        {
            lua.PushNil();
            return;
        }
        lua.CreateTable(array.Length, 0);
        for (int i = 0; i < array.Length; i++)
        {
            PushVar(lua, array.GetValue(i));
            lua.RawSetInteger(-2, i + 1);
        }
    }

    internal static void PushVar(KLua lua, object o)
    {
        UnityEngine.Object u = o as UnityEngine.Object;
        if (o == null || (u is object && u == null))
        {
            lua.PushNil();
            return;
        }
        if (o is string)
        {
            lua.PushString((string)o);
            return;
        }
        if (o is bool)
        {
            lua.PushBoolean((bool)o);
            return;
        }
        if (o is LuaBase)
        {
            ((LuaBase)o).PushSelf(lua);
            return;
        }
        if (o is Vector3)
        {
            Vector3 v = (Vector3)o;
            lua.CreateTable(0, 3);
            lua.PushNumber(v.x);
            lua.SetField(-2, "x");
            lua.PushNumber(v.y);
            lua.SetField(-2, "y");
            lua.PushNumber(v.z);
            lua.SetField(-2, "z");
            return;
        }
        if (!(o is Enum))
        {
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    // Integral types, long included, go over as exact 64-bit Lua integers; in uLua
                    // they become doubles, which lose precision past 2^53.
                    lua.PushInteger(Convert.ToInt64(o));
                    return;
                case TypeCode.UInt64:
                    lua.PushInteger((long)(ulong)o);
                    return;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    lua.PushNumber(Convert.ToDouble(o));
                    return;
            }
        }
        Of(lua.Handle).PushNet(lua, o);
    }

    // ---- Lua -> C# ----

    /// <summary>nil, bool, double (every KLua number), string, LuaTable, LuaFunction or the C# object of a userdata.</summary>
    internal static object ToVar(KLua lua, int index)
    {
        object o;
        switch (lua.Type(index))
        {
            case LuaType.Boolean:
                return lua.ToBoolean(index);
            case LuaType.Number:
                return lua.ToNumber(index);
            case LuaType.String:
                return lua.ToString(index, false);
            case LuaType.Table:
                lua.PushCopy(index);
                return new LuaTable(Of(lua.Handle), lua.Ref(LuaRegistry.Index));
            case LuaType.Function:
                lua.PushCopy(index);
                return new LuaFunction(Of(lua.Handle), lua.Ref(LuaRegistry.Index));
            case LuaType.UserData:
                TryGetNet(lua, index, out o);
                return o;
            default:
                return null;
        }
    }

    static LuaScriptException ArgError(KLua lua, int index, string expected)
    {
        return new LuaScriptException("bad argument #" + index + " (" + expected + " expected, got " + lua.TypeName(index) + ")");
    }

    static bool IsNil(KLua lua, int index)
    {
        return lua.Type(index) == LuaType.Nil || lua.Type(index) == LuaType.None;
    }

    public static double GetNumber(IntPtr L, int index)
    {
        KLua lua = State(L);
        if (!lua.IsNumber(index))
        {
            throw ArgError(lua, index, "number");
        }
        return lua.ToNumber(index);
    }

    public static bool GetBoolean(IntPtr L, int index)
    {
        KLua lua = State(L);
        if (lua.Type(index) != LuaType.Boolean)
        {
            throw ArgError(lua, index, "boolean");
        }
        return lua.ToBoolean(index);
    }

    /// <summary>A string or number as text; nil gives null.</summary>
    public static string GetLuaString(IntPtr L, int index)
    {
        KLua lua = State(L);
        if (IsNil(lua, index))
        {
            return null;
        }
        if (!lua.IsStringOrNumber(index))
        {
            throw ArgError(lua, index, "string");
        }
        return lua.ToString(index, false);
    }

    /// <summary>Like GetLuaString, but any other value gives its C# text.</summary>
    public static string GetString(IntPtr L, int index)
    {
        KLua lua = State(L);
        if (IsNil(lua, index))
        {
            return null;
        }
        return lua.IsStringOrNumber(index) ? lua.ToString(index, false) : ToVar(lua, index).ToString();
    }

    public static LuaFunction GetLuaFunction(IntPtr L, int index)
    {
        KLua lua = State(L);
        if (!IsNil(lua, index) && lua.Type(index) != LuaType.Function)
        {
            throw ArgError(lua, index, "function");
        }
        return (LuaFunction)ToVar(lua, index);
    }

    public static LuaTable GetLuaTable(IntPtr L, int index)
    {
        KLua lua = State(L);
        if (!IsNil(lua, index) && lua.Type(index) != LuaType.Table)
        {
            throw ArgError(lua, index, "table");
        }
        return (LuaTable)ToVar(lua, index);
    }

    /// <summary>The C# object of a userdata; null for any other value (a class table, nil...).</summary>
    public static object GetLuaObject(IntPtr L, int index)
    {
        object o;
        TryGetNet(State(L), index, out o);
        return o;
    }

    public static object GetVarObject(IntPtr L, int index)
    {
        return ToVar(State(L), index);
    }

    /// <summary>
    /// The value as type t: a userdata's object if it is a t; a Lua function as a delegate of type t;
    /// numbers as t's numeric or enum type; tables as Vector3 or arrays. Anything else is an error.
    /// </summary>
    public static object GetNetObject(IntPtr L, int index, Type t)
    {
        KLua lua = State(L);
        object o;
        if (IsNil(lua, index))
        {
            return null;
        }
        if (TryGetNet(lua, index, out o))
        {
            if (t.IsInstanceOfType(o))
            {
                return o;
            }
        }
        else if (lua.Type(index) == LuaType.Function && typeof(Delegate).IsAssignableFrom(t))
        {
            return MakeDelegate(t, (LuaFunction)ToVar(lua, index));
        }
        else if (lua.Type(index) == LuaType.Number && (t.IsEnum || (t.IsPrimitive && t != typeof(bool))))
        {
            return ChangeType(lua.ToNumber(index), t);
        }
        else if (lua.Type(index) == LuaType.Table && t == typeof(Vector3))
        {
            return ReadVector3(lua, index);
        }
        else if (lua.Type(index) == LuaType.Table && t.IsArray)
        {
            return ReadArray(lua, index, t.GetElementType());
        }
        else
        {
            o = ToVar(lua, index);
            if (t.IsInstanceOfType(o))
            {
                return o;
            }
        }
        throw ArgError(lua, index, t.FullName);
    }

    /// <summary>GetNetObject, with a destroyed engine object read as null.</summary>
    public static object GetUnityObject(IntPtr L, int index, Type t)
    {
        object o = GetNetObject(L, index, t);
        UnityEngine.Object u = o as UnityEngine.Object;
        return u is object && u == null ? null : o;
    }

    public static Vector3 GetVector3(IntPtr L, int index)
    {
        KLua lua = State(L);
        object o;
        if (TryGetNet(lua, index, out o) && o is Vector3)
        {
            return (Vector3)o;
        }
        if (lua.Type(index) != LuaType.Table)
        {
            throw ArgError(lua, index, "Vector3");
        }
        return ReadVector3(lua, index);
    }

    /// <summary>A table {origin = Vector3, direction = Vector3}.</summary>
    public static Ray GetRay(IntPtr L, int index)
    {
        KLua lua = State(L);
        object o;
        if (TryGetNet(lua, index, out o) && o is Ray)
        {
            return (Ray)o;
        }
        if (lua.Type(index) != LuaType.Table)
        {
            throw ArgError(lua, index, "Ray");
        }
        index = lua.AbsIndex(index);
        lua.PushString("origin");
        lua.RawGet(index);
        lua.PushString("direction");
        lua.RawGet(index);
        Ray ray = new Ray(ReadVector3(lua, -2), ReadVector3(lua, -1));
        lua.Pop(2);
        return ray;
    }

    public static string[] GetArrayString(IntPtr L, int index)
    {
        return (string[])ReadArray(State(L), index, typeof(string));
    }

    public static T[] GetArrayNumber<T>(IntPtr L, int index)
    {
        return (T[])ReadArray(State(L), index, typeof(T));
    }

    static Vector3 ReadVector3(KLua lua, int index)
    {
        index = lua.AbsIndex(index);
        if (lua.Type(index) != LuaType.Table)
        {
            throw ArgError(lua, index, "Vector3");
        }
        float[] xyz = new float[3];
        for (int i = 0; i < 3; i++)
        {
            lua.PushString("xyz".Substring(i, 1));
            lua.RawGet(index);
            xyz[i] = (float)lua.ToNumber(-1);
            lua.Pop(1);
        }
        return new Vector3(xyz[0], xyz[1], xyz[2]);
    }

    // A Lua array (1..#t) as a C# array, or an array that went to Lua as userdata.
    static Array ReadArray(KLua lua, int index, Type element)
    {
        object o;
        if (IsNil(lua, index))
        {
            return null;
        }
        if (TryGetNet(lua, index, out o) && o is Array && o.GetType().GetElementType() == element)
        {
            return (Array)o;
        }
        if (lua.Type(index) != LuaType.Table)
        {
            throw ArgError(lua, index, element.Name + "[]");
        }
        index = lua.AbsIndex(index);
        Array array = Array.CreateInstance(element, (int)lua.RawLen(index));
        for (int i = 0; i < array.Length; i++)
        {
            lua.RawGetInteger(index, i + 1);
            array.SetValue(ChangeType(ToVar(lua, -1), element), i);
            lua.Pop(1);
        }
        return array;
    }

    static object ChangeType(object v, Type t)
    {
        if (v == null || t.IsInstanceOfType(v))
        {
            return v;
        }
        if (t.IsEnum)
        {
            return Enum.ToObject(t, Convert.ToInt64(v));
        }
        return Convert.ChangeType(v, t);
    }

    // A delegate of the given type that calls the Lua function with its arguments.
    static Delegate MakeDelegate(Type type, LuaFunction func)
    {
        MethodInfo invoke = type.GetMethod("Invoke");
        ParameterExpression[] parameters = Array.ConvertAll(invoke.GetParameters(), p => Expression.Parameter(p.ParameterType, p.Name));
        Expression args = Expression.NewArrayInit(typeof(object), Array.ConvertAll(parameters, p => (Expression)Expression.Convert(p, typeof(object))));
        Expression body = Expression.Call(Expression.Constant(func), typeof(LuaFunction).GetMethod("Call"), args);
        if (invoke.ReturnType != typeof(void))
        {
            MethodInfo first = typeof(LuaScriptMgr).GetMethod("FirstResult", BindingFlags.NonPublic | BindingFlags.Static);
            body = Expression.Convert(Expression.Call(first, body, Expression.Constant(invoke.ReturnType)), invoke.ReturnType);
        }
        return Expression.Lambda(type, body, parameters).Compile();
    }

    static object FirstResult(object[] results, Type t)
    {
        object v = results.Length > 0 ? ChangeType(results[0], t) : null;
        return v == null && t.IsValueType ? Activator.CreateInstance(t) : v;
    }

    // ---- argument checks ----

    public static void CheckArgsCount(IntPtr L, int count)
    {
        int top = State(L).GetTop();
        if (top != count)
        {
            throw new LuaScriptException("wrong number of arguments: expected " + count + ", got " + top);
        }
    }

    /// <summary>Whether the values from slot begin on can be read as the given types (picks an overload).</summary>
    public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
    {
        KLua lua = State(L);
        for (int i = 0; i < types.Length; i++)
        {
            if (!Fits(lua, begin + i, types[i]))
            {
                return false;
            }
        }
        return true;
    }

    static bool Fits(KLua lua, int index, Type t)
    {
        object o;
        if (t == typeof(object))
        {
            return true;
        }
        switch (lua.Type(index))
        {
            case LuaType.Nil:
            case LuaType.None:
                return !t.IsValueType;
            case LuaType.Number:
                return t.IsEnum || (t.IsPrimitive && t != typeof(bool));
            case LuaType.String:
                return t == typeof(string);
            case LuaType.Boolean:
                return t == typeof(bool);
            case LuaType.Table:
                return t == typeof(LuaTable) || t.IsArray || t == typeof(Vector3);
            case LuaType.Function:
                return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
            case LuaType.UserData:
                return TryGetNet(lua, index, out o) && t.IsInstanceOfType(o);
            default:
                return false;
        }
    }
}
