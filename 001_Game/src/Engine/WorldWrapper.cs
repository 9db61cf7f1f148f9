/*
 * Two value structs for weapon overheating: a per-weapon state snapshot, and a heat rate paired
 * with a weapon type.
 */
namespace Engine
{
    struct WeaponHeatInfo                                       /// 武器过热
    {
        public bool IsOverHeat;                                 ///1 过热，0未过热
        public float CurrentHeatRate;                           ///1% 等于数值1表示一百分比 ，数值1中的开始状态
        public bool IsPrimary;                                  ///1 主武器，0 副武器
    }

    struct WeaponHeatData                                       /// 枪械热量信息   
    {
        public float heatRate;                                  /// 武器热度
        /// <summary>
        /// weaponType is a plain int, not the WeaponType enum.
        /// </summary>
        public int weaponType;                                  /// 武器类型
    }
}
