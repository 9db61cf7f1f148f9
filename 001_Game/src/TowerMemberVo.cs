using UnityEngine;

[System.Serializable]
public class TowerMemberVo
{
    /// <summary>
    /// 排序 1.为一组，2.为二组
    /// </summary>
    public int order = 1;

    public int roldId = 999;

    /// <summary>
    /// 名称
    /// </summary>
    public string roleName = "小强";

    /// <summary>
    /// 等级
    /// </summary>
    public int level = 99;

    /// <summary>
    /// 战斗力
    /// </summary>
    public int btscore = 99;

    /// <summary>
    /// 击杀数
    /// </summary>
    public int kills = 10;

    /// <summary>
    /// 死亡数
    /// </summary>
    public int deaths = 50;
}
