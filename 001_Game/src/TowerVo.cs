using UnityEngine;

[System.Serializable]
public class TowerVo
{
    /// <summary>
    /// 旗子id
    /// </summary>
    public int gid;

    /// <summary>
    /// 阵营
    /// </summary>
    public int force;
}
