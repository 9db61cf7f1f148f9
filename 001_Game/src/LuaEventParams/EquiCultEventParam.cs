/*
 * Holds a tab index, a position and an open id that is typed as object.
 */
using LuaInterface;

namespace LuaEventParams
{
    internal class EquiCultEventParam
    {
        public int TabIndex;
        public int pos;
        public object isOpenId;
    }
}
