/*
 * Reports a change to one attribute, given by id, with its old and new float values.
 */
using LuaInterface;

namespace LuaEventParams
{
    internal class RoleAttrUpdateEventParam
    {
        public int id;
        public float oldValue;
        public float newValue;
    }
}
