/*
 * Pairs a Unity GameObject target with a module id for window management.
 */
using LuaInterface;

namespace LuaEventParams
{
    class WindowManageParam
    {
        public UnityEngine.GameObject Target;
        public int ModuleId;
    }
}
