/// <summary>
/// Config row for a carrier tower, keyed by protoId. It holds prefab, icon, name, progress, read
/// timing and range, and flag values, with no other logic.
/// </summary>
public class Tower5v5CarrierTowerVo : IConfig<int>
{
    public int protoId;
    public int prefabId;
    public int iconId;
    public string name;
    public int maxProgress;
    public float readTime;
    public float readRange;
    public int readFlag;
    public int readFlagPoint;
    public int redFlag;
    public int blueFlag;
    public int flagPoint;

    #region interface realization 接口

    public int GetKey()
    {
        return protoId;
    }

    #endregion
}
