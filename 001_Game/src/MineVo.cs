/// <summary>
/// Serializable config row for a mine entry; GetKey returns protoid as the int key that
/// IConfig&lt;int&gt; requires.
/// </summary>
[System.Serializable]
public class MineVo : IConfig<int>
{
    public int protoid;
    public float delay;
    public int skillId;
    public int skillLevel;
    public float scope;
    public int disable;
    public int prefabId;
    public int shaderName;
    public float attack;
    public float lifeTime;
    
    public int GetKey()
    {
        return protoid;
    }
}
