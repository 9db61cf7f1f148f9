/*
 * A value struct for a level-up: old and new level, current and next combat power, and current and
 * next power limits, all as int.
 */
namespace LuaEventParams
{
    public struct LevelUpEventParam
    {
        public int oldLv;                                       /// 最近改变的一级
        public int Lv;                                          /// 当前等级
        public int curPower;                                    /// 当前战斗力
        public int nextPower;                                   /// 可能变化后的战斗力
        public int curPowerLimit;                               /// 当前战斗力上线
        public int nextPowerLimit;                              /// 变化后的战斗力上线
    }
}
