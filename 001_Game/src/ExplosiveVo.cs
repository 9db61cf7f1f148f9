/// <summary>
/// 配置数据
/// </summary>
public class ExplosiveVo : IConfig<int>
{
    public int protoId;
    public int prefabId;
    public float delay;
    public int buffId;
    public int maxiumHit;
    public int skillId;
    public int skillLv;
    public int aiLock;
    /// <summary>
    /// Returns protoId, the key ExplosiveModel uses when it indexes and looks up these rows.
    /// </summary>
    public int GetKey()
    {
        return protoId;
    }
}
