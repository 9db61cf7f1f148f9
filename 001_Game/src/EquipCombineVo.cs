/// <summary>
/// 配置数据-合成表
/// </summary>
[System.Serializable]
public class EquipCombineVo : IConfig<int>
{
    public int itemId;
    public string desc;
    public string src;
    public string money;
    public int quality; // 提示的装备品质
    /// <summary>
    /// EquipCombineModel groups rows by this value, so GetComposeEquip and GetLevelList work on it
    /// rather than on itemId.
    /// </summary>
    public int useLv; //提示装备使用等级
    public string labeldesc; //提示装备用的描述
    public int icon;//装备ICON
    #region
    public int GetKey()
    {
        return itemId;
    }

    #endregion
}
