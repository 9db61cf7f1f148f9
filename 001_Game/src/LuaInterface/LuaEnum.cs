/*
 * Declarations for the C# side of the Lua bridge: reader and callback delegate signatures, thread
 * status codes, type tags and GC option codes. It also holds internal records for method arguments
 * and class return types.
 */
using System;
using System.Runtime.InteropServices;

// lua标准库中的枚举
namespace LuaInterface
{
    public delegate string LuaChunkReader(IntPtr luaState, ref ReaderInfo data, ref uint size);

    public delegate int LuaFunctionCallback(IntPtr luaState);

    public delegate byte[] ReadLuaFile(string name);

    internal delegate object ExtractValue(IntPtr luaState, int stackPos);

    public interface ILuaGeneratedType
    {
        LuaTable __luaInterface_getLuaTable();
    }

    public struct ReaderInfo
    {
        public string chunkData;
        public bool finished;
    }

    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    /// <summary>
    /// The members are listed out of numeric order. By value they run NONE -1, NIL 0, BOOLEAN 1,
    /// LIGHTUSERDATA 2, NUMBER 3, STRING 4, TABLE 5, FUNCTION 6, USERDATA 7, THREAD 8.
    /// </summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TBOOLEAN = 1,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
        LUA_TLIGHTUSERDATA = 2
    }

    /// <summary>
    /// Cdecl matches the calling convention of C functions in the native Lua library, so this
    /// delegate can be marshalled to a native function pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int LuaCSFunction(IntPtr luaState);

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }
}


namespace LuaInterface
{
    internal struct MethodArgs
    {
        public Int32 index;
        public ExtractValue extractValue;
        public bool isParamsArray;
        public Type paramsArrayType;
    }

    internal struct LuaClassType
    {
        public Type klass;
        public Type[][] returnTypes;
    }
}


namespace LuaLib
{
    public enum LuaUIEvent
    {
        SUBMIT = 0,
        CLICK = 1,
        STEPPER = 2,
        DOUBLE_CLICK = 3,
        HOVER = 4,
        PRESS = 5,
        SELECT = 6,
        SCROLL = 7,
        DRAG = 8,
        DROP = 9,
        KEY = 10,
        BOOL_VALUECHANGE = 11,
        FLOAT_VALUECHANGE = 12,
    };
}
