using Engine;
using UnityEngine;


/// <summary>
/// 配置数据-角色出场表现表
/// </summary>
[System.Serializable]
public class AppearEffectVo : IConfig<int>
{
    public int id;//出场表现ID
    public float actionDelay;//延迟行动时间
    public float dissolveTime;//出场消融时间
    public int actionId;//表演id
    public float effectDelay;//特效延迟时间
    public int effectId;//特效id
    public int effectTime;//特效时间（毫秒）
    public string offsetCoord;

    #region
    public int GetKey()
    {
        return id;
    }

    #endregion
}
