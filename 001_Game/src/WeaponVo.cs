using System;
using System.Collections.Generic;
using Engine;

[Serializable]
public class WeaponVo : IConfig<int>
{
    /// <summary>
    /// 武器id
    /// </summary>
    public int id;

    /// <summary>
    /// 武器类型(枪，盾等)
    /// </summary>
    public int weaponType;

    /// <summary>
    /// 装备位置
    /// </summary>
    public int epos;

    /// <summary>
    /// 武器prefab资源
    /// </summary>
    public int prefabId;

    /// <summary>
    /// 属性ID
    /// </summary>
    public int skillId;

    /// <summary>
    /// 散射技能
    /// </summary>
    public string spreadSkills;

    /// <summary>
    /// 武器最大热量
    /// </summary>
    public float maxiumHeat;

    /// <summary>
    /// 枪械冷却速度(热量减少)
    /// </summary>
    public float coolDownSpd;

    /// <summary>
    /// 枪械加热速度(热量增加)
    /// </summary>
    public float heatUpSpd;

    /// <summary>
    /// 枪械到最大热量的影响
    /// </summary>
    public float maxHeatEffect;

    /// <summary>
    /// 枪械到最大热量时的亮度
    /// </summary>
    public float maxBrightness;

    /// <summary>
    /// 每次开枪与静止间隔时间后的冷却延迟(s)
    /// </summary>
    public float coolDownGap;

    /// <summary>
    /// 射击命中率
    /// </summary>
    public string shootrate;

    /// <summary>
    /// 射击距离
    /// </summary>
    public string range;

    /// <summary>
    /// 修正率
    /// </summary>
    public string fixrate;

     /// <summary>
    /// 图标
    /// </summary>
    public int iconId;

    public int GetKey()
    {
        return id;
    }

    public Dictionary<int, int> SpreadSkillsDict = new Dictionary<int, int>();
}
