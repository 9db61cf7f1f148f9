using System;
using Engine;

[Serializable]
public class WeaponSkillVo : IConfig<int>
{
    /// <summary>
    /// 武器类型
    /// </summary>
    public int weaponType;

    /// <summary>
    /// 攻击技能
    /// </summary>
    public int skillid1;

    /// <summary>
    /// 攻击技能2
    /// </summary>
    public int skillid2;
    /// <summary>
    /// 攻击技能3
    /// </summary>
    public int skillid3;

    public int GetKey()
    {
        return weaponType;
    }
}
