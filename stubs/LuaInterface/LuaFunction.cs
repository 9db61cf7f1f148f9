// Part of the stand-in for uLua (LuaInterface) over KeraLua: C# handles on Lua functions and tables.
using System;
using System.Collections;
using System.Collections.Generic;
using KLua = KeraLua.Lua;
using LuaRegistry = KeraLua.LuaRegistry;
using LuaType = KeraLua.LuaType;
using LuaStatus = KeraLua.LuaStatus;

namespace LuaInterface
{
    /// <summary>An error raised by a Lua script, seen from C#.</summary>
    public class LuaScriptException : Exception
    {
        public LuaScriptException(string message) : base(message)
        {
        }
    }

    /// <summary>A Lua value kept alive in the registry while C# holds it.</summary>
    public abstract class LuaBase
    {
        internal readonly LuaScriptMgr owner;
        internal readonly int reference;

        internal LuaBase(LuaScriptMgr mgr, int reference)
        {
            owner = mgr;
            this.reference = reference;
        }

        // The finalizer runs on another thread: the reference is freed by the owner on its own thread.
        ~LuaBase()
        {
            owner.Unref(reference);
        }

        internal void PushSelf(KLua lua)
        {
            lua.RawGetInteger(LuaRegistry.Index, reference);
        }
    }

    public class LuaFunction : LuaBase
    {
        int callTop;

        internal LuaFunction(LuaScriptMgr mgr, int reference) : base(mgr, reference)
        {
        }

        /// <summary>Calls the function with the arguments, returning all its results (an empty array for none).</summary>
        public object[] Call(params object[] args)
        {
            int top = BeginPCall();
            KLua lua = owner.lua;
            int n = args == null ? 0 : args.Length;
            for (int i = 0; i < n; i++)
            {
                LuaScriptMgr.PushVar(lua, args[i]);
            }
            PCall(top, n);
            object[] results = new object[lua.GetTop() - top - 1];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = LuaScriptMgr.ToVar(lua, top + 2 + i);
            }
            lua.SetTop(top);
            return results;
        }

        /// <summary>Pushes the error handler and the function; returns the stack top to hand to PCall.</summary>
        public int BeginPCall()
        {
            owner.FreeDeadRefs();
            KLua lua = owner.lua;
            callTop = lua.GetTop();
            lua.PushCFunction(LuaScriptMgr.traceback);
            PushSelf(lua);
            return callTop;
        }

        /// <summary>Runs the function with the args pushed since BeginPCall; a Lua error restores the stack and throws.</summary>
        public bool PCall(int oldTop, int args)
        {
            KLua lua = owner.lua;
            if (lua.PCall(args, -1, oldTop + 1) != LuaStatus.OK)
            {
                string message = lua.ToString(-1, false);
                lua.SetTop(oldTop);
                throw new LuaScriptException(message);
            }
            return true;
        }

        public void EndPCall()
        {
            owner.lua.SetTop(callTop);
        }
    }

    public class LuaTable : LuaBase
    {
        internal LuaTable(LuaScriptMgr mgr, int reference) : base(mgr, reference)
        {
        }

        /// <summary>The number of entries (all keys, not only the array part).</summary>
        public int Count
        {
            get
            {
                KLua lua = owner.lua;
                int n = 0;
                PushSelf(lua);
                lua.PushNil();
                while (lua.Next(-2))
                {
                    n++;
                    lua.Pop(1);
                }
                lua.Pop(1);
                return n;
            }
        }

        /// <summary>The values: the array part 1..#t in order, then the other entries.</summary>
        public ICollection Values
        {
            get
            {
                KLua lua = owner.lua;
                List<object> values = new List<object>();
                PushSelf(lua);
                int t = lua.GetTop();
                long n = lua.RawLen(t);
                for (long i = 1; i <= n; i++)
                {
                    lua.RawGetInteger(t, i);
                    values.Add(LuaScriptMgr.ToVar(lua, -1));
                    lua.Pop(1);
                }
                lua.PushNil();
                while (lua.Next(t))
                {
                    bool inArray = lua.IsInteger(-2) && lua.ToInteger(-2) >= 1 && lua.ToInteger(-2) <= n;
                    if (!inArray)
                    {
                        values.Add(LuaScriptMgr.ToVar(lua, -1));
                    }
                    lua.Pop(1);
                }
                lua.Pop(1);
                return values;
            }
        }

        public object this[object key]
        {
            get
            {
                KLua lua = owner.lua;
                PushSelf(lua);
                LuaScriptMgr.PushVar(lua, key);
                lua.RawGet(-2);
                object value = LuaScriptMgr.ToVar(lua, -1);
                lua.Pop(2);
                return value;
            }
            set
            {
                if (key == null)
                {
                    return;
                }
                KLua lua = owner.lua;
                PushSelf(lua);
                LuaScriptMgr.PushVar(lua, key);
                LuaScriptMgr.PushVar(lua, value);
                lua.RawSet(-3);
                lua.Pop(1);
            }
        }
    }
}
