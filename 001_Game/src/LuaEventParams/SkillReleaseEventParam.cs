/*
 * Gives a skill slot and whether that skill is cooling down, which defaults to false.
 */
using LuaInterface;

namespace LuaEventParams
{
    internal class SkillReleaseEventParam
    {
        public int SkillSlot;
        public bool IsCoolingDown = false;
    }
}
