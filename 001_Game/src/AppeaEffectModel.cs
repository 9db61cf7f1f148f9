using System.Collections.Generic;
using Engine;
using UnityEngine;

/// <summary>
/// 配置表-角色出场表现数据
/// </summary>
public class AppeaEffectModel : BaseModel
{
    //配置数据
    Dictionary<int, AppearEffectVo> m_effectDict;

    public AppeaEffectModel()
        : base()
    {
    }

    /// <summary>
    /// 解析配置表
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="errorTips"></param>
    public void ParseConfig(string tableName, string errorTips)
    {
        m_effectDict = TextReader.ReadConfigs<int, AppearEffectVo>(tableName, errorTips);
    }

    /// <summary>
    /// 根据ID获取配置
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public AppearEffectVo GetObjEffectVo(int key)
    {
        return m_effectDict.GetValue(key);
    }
}

/// <summary>
/// 角色出场表现常量
/// </summary>
public class AppeaEfffectConst
{
    /// <summary>
    /// 直接显示
    /// </summary>
    public const int DIRECTLY_DISPLAY = 1;
    /// <summary>
    /// 淡出显示
    /// </summary>
    public const int FADE_DISPLAY = 2;
    /// <summary>
    /// 特效+动作行显示
    /// </summary>
    public const int EFFECT_ACT_DISPLAY = 3;
}
