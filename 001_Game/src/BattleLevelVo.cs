/// <summary>
/// Config row keyed by level, holding per-level carrierNumb and guardTowerNumb values.
/// </summary>
public class BattleLevelVo : IConfig<int>
{
    public int level;
    public float carrierNumb;
    public float guardTowerNumb;

    public int GetKey()
    {
        return this.level;
    }
}
