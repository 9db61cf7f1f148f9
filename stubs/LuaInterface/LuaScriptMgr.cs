// Part of the stand-in for uLua (LuaInterface) over KeraLua: the Lua state, class registration and the C# object bridge.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using LuaInterface;
using KLua = KeraLua.Lua;
using LuaRegistry = KeraLua.LuaRegistry;
using LuaType = KeraLua.LuaType;
using LuaStatus = KeraLua.LuaStatus;
using KeraFunction = KeraLua.LuaFunction;

/// <summary>
/// Owns one Lua 5.4 state. C# objects reach Lua as userdata holding a handle into this
/// manager's object table; a type registered with RegisterLib gets a metatable whose
/// __index finds the wrap's methods, then its getters, walking the registered base types.
/// </summary>
public partial class LuaScriptMgr
{
    /// <summary>Gives the text of the script for require "name"; the game sets it. Null or empty: no such module.</summary>
    public static Func<string, string> ScriptLoader;

    static readonly Dictionary<IntPtr, KLua> states = new Dictionary<IntPtr, KLua>();
    static readonly Dictionary<IntPtr, LuaScriptMgr> mgrs = new Dictionary<IntPtr, LuaScriptMgr>();
    static string pendingError;
    static readonly IntPtr ErrorMark = (IntPtr)1;
    // Wraps each C# function in a Lua closure that raises the error the function returned
    // (ErrorMark, message): a Lua error never unwinds through C# frames.
    const string GuardSource = @"local mark = ...
local rawequal, error, select = rawequal, error, select
local function check(...)
    if rawequal((...), mark) then error((select(2, ...)), 0) end
    return ...
end
return function(f) return function(...) return check(f(...)) end end";
    internal static readonly KeraFunction traceback = Traceback;

    class ClassInfo
    {
        public Type baseType;
        public int tableRef, metaRef;
        public readonly Dictionary<string, LuaCSFunction> getters = new Dictionary<string, LuaCSFunction>();
        public readonly Dictionary<string, LuaCSFunction> setters = new Dictionary<string, LuaCSFunction>();
    }

    internal readonly KLua lua;
    readonly List<KeraFunction> keep = new List<KeraFunction>();
    readonly List<object> objects = new List<object>();
    readonly Stack<int> freeHandles = new Stack<int>();
    readonly Dictionary<object, int> handles = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
    readonly List<ClassInfo> classes = new List<ClassInfo>();
    readonly Dictionary<Type, ClassInfo> registered = new Dictionary<Type, ClassInfo>();
    readonly Dictionary<Type, ClassInfo> classOf = new Dictionary<Type, ClassInfo>();
    readonly ConcurrentQueue<int> deadRefs = new ConcurrentQueue<int>();
    readonly KeraFunction index, newIndex, staticIndex, staticNewIndex, gc, toString, equals;
    readonly int cacheRef, plainMetaRef, guardRef;

    public LuaScriptMgr()
    {
        lua = new KLua(true);
        lua.Encoding = Encoding.UTF8;
        states[lua.Handle] = lua;
        mgrs[lua.Handle] = this;
        lua.LoadString(GuardSource, "=guard");
        lua.PushLightUserData(ErrorMark);
        lua.Call(1, 1);
        guardRef = lua.Ref(LuaRegistry.Index);
        index = Wrap(InstanceIndex);
        newIndex = Wrap(InstanceNewIndex);
        staticIndex = Wrap(StaticIndex);
        staticNewIndex = Wrap(StaticNewIndex);
        gc = Wrap(Collect);
        toString = Wrap(ToStringMeta);
        equals = Wrap(EqualsMeta);

        // handle -> userdata, weak, so one C# object stays one userdata while Lua holds it
        lua.NewTable();
        lua.NewTable();
        lua.PushString("v");
        lua.SetField(-2, "__mode");
        lua.SetMetaTable(-2);
        cacheRef = lua.Ref(LuaRegistry.Index);
        plainMetaRef = NewMetaTable(-1);

        // require asks ScriptLoader, and nothing else, after package.preload
        lua.GetGlobal("package");
        // package.searchers is the list's name in Lua 5.2 and later; uLua itself runs on LuaJIT, a
        // Lua 5.1 runtime, where the list is package.loaders.
        lua.GetField(-1, "searchers");
        PushGuarded(Wrap(Searcher), -1);
        lua.RawSetInteger(-2, 2);
        lua.PushNil();
        lua.RawSetInteger(-2, 4);
        lua.PushNil();
        lua.RawSetInteger(-2, 3);
        lua.Pop(2);

        // print goes to the engine's console, as uLua sends it to Debug.Log
        PushGuarded(Wrap(Print), -1);
        lua.SetGlobal("print");

        LuaBinder.Bind(lua.Handle);
    }

    /// <summary>Everything is set up by the constructor; kept for the game's start order.</summary>
    public void Start()
    {
        FreeDeadRefs();
    }

    /// <summary>Runs a chunk and returns its results; a Lua error throws LuaScriptException with a traceback.</summary>
    public object[] DoString(string chunk)
    {
        FreeDeadRefs();
        int top = lua.GetTop();
        lua.PushCFunction(traceback);
        if (lua.LoadString((chunk ?? "").TrimStart('\uFEFF'), "chunk") != LuaStatus.OK
            || lua.PCall(0, -1, top + 1) != LuaStatus.OK)
        {
            string message = lua.ToString(-1, false);
            lua.SetTop(top);
            throw new LuaScriptException(message);
        }
        object[] results = new object[lua.GetTop() - top - 1];
        for (int i = 0; i < results.Length; i++)
        {
            results[i] = ToVar(lua, top + 2 + i);
        }
        lua.SetTop(top);
        return results;
    }

    /// <summary>The global function of that (dotted) name, or null.</summary>
    public LuaFunction GetLuaFunction(string name)
    {
        lua.PushGlobalTable();
        foreach (string part in name.Split('.'))
        {
            if (lua.Type(-1) != LuaType.Table)
            {
                lua.Pop(1);
                return null;
            }
            lua.PushString(part);
            lua.RawGet(-2);
            lua.Remove(-2);
        }
        if (lua.Type(-1) != LuaType.Function)
        {
            lua.Pop(1);
            return null;
        }
        return new LuaFunction(this, lua.Ref(LuaRegistry.Index));
    }

    // ---- registration ----

    public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
    {
        LuaScriptMgr m = Of(L);
        KLua lua = State(L);
        ClassInfo c = new ClassInfo { baseType = baseType };
        int id = m.classes.Count;
        m.classes.Add(c);

        lua.PushGlobalTable();
        foreach (string part in libName.Split('.'))
        {
            lua.PushString(part);
            if (lua.RawGet(-2) != LuaType.Table)
            {
                lua.Pop(1);
                lua.NewTable();
                lua.PushString(part);
                lua.PushCopy(-2);
                lua.RawSet(-4);
            }
            lua.Remove(-2);
        }
        foreach (LuaMethod r in regs)
        {
            lua.PushString(r.name);
            m.PushGuarded(m.Wrap(r.func), -1);
            lua.RawSet(-3);
        }
        foreach (LuaField f in fields)
        {
            if (f.getter != null)
            {
                c.getters[f.name] = f.getter;
            }
            if (f.setter != null)
            {
                c.setters[f.name] = f.setter;
            }
        }
        lua.NewTable();
        m.PushClosure(m.staticIndex, id, "__index");
        m.PushClosure(m.staticNewIndex, id, "__newindex");
        lua.SetMetaTable(-2);
        c.tableRef = lua.Ref(LuaRegistry.Index);
        c.metaRef = m.NewMetaTable(id);
        if (t != null)
        {
            m.registered[t] = c;
        }
        m.classOf.Clear();
    }

    /// <summary>An enum's library: entries named after a member of the enum read as values, the others are functions.</summary>
    public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs)
    {
        List<LuaMethod> methods = new List<LuaMethod>();
        List<LuaField> values = new List<LuaField>();
        string[] names = t.IsEnum ? Enum.GetNames(t) : new string[0];
        foreach (LuaMethod r in regs)
        {
            if (Array.IndexOf(names, r.name) >= 0)
            {
                values.Add(new LuaField(r.name, r.func, null));
            }
            else
            {
                methods.Add(r);
            }
        }
        RegisterLib(L, libName, t, methods.ToArray(), values.ToArray(), null);
    }

    /// <summary>A plain table of static functions.</summary>
    public static void RegisterLib(IntPtr L, string libName, LuaMethod[] regs)
    {
        RegisterLib(L, libName, null, regs, new LuaField[0], null);
    }

    // The Lua face of a C# function: the guard closure around a C closure holding the class id.
    void PushGuarded(KeraFunction f, int classId)
    {
        lua.RawGetInteger(LuaRegistry.Index, guardRef);
        lua.PushInteger(classId);
        lua.PushCClosure(f, 1);
        lua.Call(1, 1);
    }

    void PushClosure(KeraFunction f, int classId, string field)
    {
        PushGuarded(f, classId);
        lua.SetField(-2, field);
    }

    int NewMetaTable(int classId)
    {
        lua.NewTable();
        lua.PushBoolean(true);
        lua.SetField(-2, "__cs");
        PushClosure(index, classId, "__index");
        PushClosure(newIndex, classId, "__newindex");
        lua.PushCFunction(gc);
        lua.SetField(-2, "__gc");
        PushClosure(toString, classId, "__tostring");
        PushClosure(equals, classId, "__eq");
        return lua.Ref(LuaRegistry.Index);
    }

    ClassInfo Registered(Type t)
    {
        ClassInfo c;
        return t != null && registered.TryGetValue(t, out c) ? c : null;
    }

    // The registered class nearest to a runtime type, walking its base classes.
    ClassInfo ClassFor(Type t)
    {
        ClassInfo c;
        if (!classOf.TryGetValue(t, out c))
        {
            for (Type b = t; b != null && c == null; b = b.BaseType)
            {
                c = Registered(b);
            }
            classOf[t] = c;
        }
        return c;
    }

    static ClassInfo ClassOfUpValue(KLua lua, LuaScriptMgr m)
    {
        int id = (int)lua.ToInteger(KLua.UpValueIndex(1));
        return id < 0 ? null : m.classes[id];
    }

    // obj.key: the class table's functions, then getters, up the registered base types.
    static int InstanceIndex(IntPtr L)
    {
        KLua lua = State(L);
        LuaScriptMgr m = Of(L);
        string key = lua.Type(2) == LuaType.String ? lua.ToString(2, false) : null;
        for (ClassInfo c = ClassOfUpValue(lua, m); c != null; c = m.Registered(c.baseType))
        {
            lua.RawGetInteger(LuaRegistry.Index, c.tableRef);
            lua.PushCopy(2);
            if (lua.RawGet(-2) != LuaType.Nil)
            {
                return 1;
            }
            lua.Pop(2);
            LuaCSFunction getter;
            if (key != null && c.getters.TryGetValue(key, out getter))
            {
                lua.SetTop(2);
                return getter(L);
            }
        }
        lua.PushNil();
        return 1;
    }

    static int InstanceNewIndex(IntPtr L)
    {
        KLua lua = State(L);
        LuaScriptMgr m = Of(L);
        string key = lua.ToString(2, false);
        for (ClassInfo c = ClassOfUpValue(lua, m); c != null; c = m.Registered(c.baseType))
        {
            LuaCSFunction setter;
            if (key != null && c.setters.TryGetValue(key, out setter))
            {
                lua.SetTop(3);
                return setter(L);
            }
        }
        throw new LuaScriptException("unknown member name " + key);
    }

    // Class.key after the class table itself missed: static getters, then the base classes' tables.
    static int StaticIndex(IntPtr L)
    {
        KLua lua = State(L);
        LuaScriptMgr m = Of(L);
        ClassInfo first = ClassOfUpValue(lua, m);
        string key = lua.Type(2) == LuaType.String ? lua.ToString(2, false) : null;
        for (ClassInfo c = first; c != null; c = m.Registered(c.baseType))
        {
            if (c != first)
            {
                lua.RawGetInteger(LuaRegistry.Index, c.tableRef);
                lua.PushCopy(2);
                if (lua.RawGet(-2) != LuaType.Nil)
                {
                    return 1;
                }
                lua.Pop(2);
            }
            LuaCSFunction getter;
            if (key != null && c.getters.TryGetValue(key, out getter))
            {
                lua.SetTop(2);
                return getter(L);
            }
        }
        lua.PushNil();
        return 1;
    }

    static int StaticNewIndex(IntPtr L)
    {
        KLua lua = State(L);
        LuaScriptMgr m = Of(L);
        string key = lua.Type(2) == LuaType.String ? lua.ToString(2, false) : null;
        for (ClassInfo c = ClassOfUpValue(lua, m); c != null; c = m.Registered(c.baseType))
        {
            LuaCSFunction setter;
            if (key != null && c.setters.TryGetValue(key, out setter))
            {
                lua.SetTop(3);
                return setter(L);
            }
        }
        lua.SetTop(3);
        lua.RawSet(1);
        return 0;
    }

    static int Collect(IntPtr L)
    {
        LuaScriptMgr m = Of(L);
        int h = Marshal.ReadInt32(State(L).ToUserData(1));
        object o = m.objects[h];
        int current;
        if (o != null && m.handles.TryGetValue(o, out current) && current == h)
        {
            m.handles.Remove(o);
        }
        m.objects[h] = null;
        m.freeHandles.Push(h);
        return 0;
    }

    static int ToStringMeta(IntPtr L)
    {
        object o;
        TryGetNet(State(L), 1, out o);
        State(L).PushString(o == null ? "null" : o.ToString());
        return 1;
    }

    static int EqualsMeta(IntPtr L)
    {
        object a, b;
        KLua lua = State(L);
        lua.PushBoolean(TryGetNet(lua, 1, out a) && TryGetNet(lua, 2, out b) && Equals(a, b));
        return 1;
    }

    static int Print(IntPtr L)
    {
        KLua lua = State(L);
        StringBuilder text = new StringBuilder();
        for (int i = 1, n = lua.GetTop(); i <= n; i++)
        {
            text.Append(i > 1 ? "\t" : "").Append(lua.ToString(i, true));
        }
        UnityEngine.Debug.Log(text.ToString());
        return 0;
    }

    // require: the script text comes from the game through ScriptLoader.
    static int Searcher(IntPtr L)
    {
        KLua lua = State(L);
        string name = lua.ToString(1, false);
        string text = ScriptLoader == null ? null : ScriptLoader(name);
        if (string.IsNullOrEmpty(text))
        {
            lua.PushString("\n\tno script '" + name + "' from LuaScriptMgr.ScriptLoader");
            return 1;
        }
        if (lua.LoadString(text.TrimStart('\uFEFF'), "@" + name) != LuaStatus.OK)
        {
            throw new LuaScriptException(lua.ToString(-1, false));
        }
        lua.PushString(name);
        return 2;
    }

    // ---- the C# -> Lua trampoline ----

    /// <summary>Makes a Lua-callable function of a wrap's callback and keeps the delegate alive.</summary>
    KeraFunction Wrap(LuaCSFunction f)
    {
        KeraFunction k = L => Invoke(f, L);
        keep.Add(k);
        return k;
    }

    // Runs the callback; an error it recorded (luaL_error) or threw goes back as (ErrorMark, message)
    // for the guard closure to raise once the callback has returned.
    static int Invoke(LuaCSFunction f, IntPtr L)
    {
        string outer = pendingError;
        pendingError = null;
        string error = null;
        int n = 0;
        try
        {
            n = f(L);
        }
        catch (LuaScriptException e)
        {
            error = e.Message;
        }
        catch (Exception e)
        {
            error = e.ToString();
        }
        if (pendingError != null)
        {
            error = pendingError;
        }
        pendingError = outer;
        if (error == null)
        {
            return n;
        }
        KLua lua = State(L);
        lua.PushLightUserData(ErrorMark);
        lua.Where(2);
        lua.PushString(error);
        lua.Concat(2);
        return 2;
    }

    internal static void RaiseLater(string message)
    {
        if (pendingError == null)
        {
            pendingError = message;
        }
    }

    static int Traceback(IntPtr L)
    {
        KLua lua = State(L);
        string message = lua.ToString(1, false) ?? "(error object is a " + lua.TypeName(1) + " value)";
        lua.Traceback(lua, message, 1);
        return 1;
    }

    // ---- states ----

    /// <summary>The KeraLua view of a state or thread pointer (strings as UTF-8).</summary>
    internal static KLua State(IntPtr L)
    {
        KLua s;
        if (!states.TryGetValue(L, out s))
        {
            s = KLua.FromIntPtr(L);
            s.Encoding = Encoding.UTF8;
            states[L] = s;
        }
        return s;
    }

    internal static LuaScriptMgr Of(IntPtr L)
    {
        LuaScriptMgr m;
        if (!mgrs.TryGetValue(L, out m))
        {
            m = mgrs[State(L).MainThread.Handle];
            mgrs[L] = m;
        }
        return m;
    }

    internal void Unref(int reference)
    {
        deadRefs.Enqueue(reference);
    }

    internal void FreeDeadRefs()
    {
        int reference;
        while (deadRefs.TryDequeue(out reference))
        {
            lua.Unref(LuaRegistry.Index, reference);
        }
    }

    // ---- the object table ----

    void PushNet(KLua lua, object o)
    {
        bool shared = !o.GetType().IsValueType;
        int h;
        lua.RawGetInteger(LuaRegistry.Index, cacheRef);
        if (shared && handles.TryGetValue(o, out h))
        {
            if (lua.RawGetInteger(-1, h) == LuaType.UserData)
            {
                lua.Remove(-2);
                return;
            }
            lua.Pop(1);
        }
        if (freeHandles.Count > 0)
        {
            h = freeHandles.Pop();
            objects[h] = o;
        }
        else
        {
            h = objects.Count;
            objects.Add(o);
        }
        Marshal.WriteInt32(lua.NewUserData(4), h);
        ClassInfo c = ClassFor(o.GetType());
        lua.RawGetInteger(LuaRegistry.Index, c == null ? plainMetaRef : c.metaRef);
        lua.SetMetaTable(-2);
        if (shared)
        {
            handles[o] = h;
            lua.PushCopy(-1);
            lua.RawSetInteger(-3, h);
        }
        lua.Remove(-2);
    }

    /// <summary>The C# object of a userdata this bridge made.</summary>
    internal static bool TryGetNet(KLua lua, int index, out object o)
    {
        o = null;
        if (lua.Type(index) != LuaType.UserData || lua.GetMetaField(index, "__cs") == LuaType.Nil)
        {
            return false;
        }
        lua.Pop(1);
        o = Of(lua.Handle).objects[Marshal.ReadInt32(lua.ToUserData(index))];
        return true;
    }
}
