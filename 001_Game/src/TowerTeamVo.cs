using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TowerTeamVo
{
    /// <summary>
    /// 阵营
    /// </summary>
    public int force;

    /// <summary>
    /// 积分
    /// </summary>
    public int score;

    /// <summary>
    /// 战斗伙伴
    /// </summary>
    public List<TowerMemberVo> memberList = new List<TowerMemberVo>();
}
