/*
 * Holds one flag tower config row, keyed by protoid through GetKey for FlagTowerModel's lookups.
 */
using Engine;
using Engine.Utility;


/// <summary>
/// 配置数据-抢夺塔配置表
/// </summary>
[System.Serializable]
public class FlagTowerVo : IConfig<int>
{
    public int protoid;
    public int prefabid;
    public float range;
    public int readtime;

    #region
    public int GetKey()
    {
        return protoid;
    }

    #endregion
}
