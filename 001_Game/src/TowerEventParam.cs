using System.Collections.Generic;

/// <summary>
/// 组队爬塔参数
/// </summary>
public class TowerEventParam
{
    private bool m_isOpen = false;
    /// <summary>
    /// 跳转到方法
    /// </summary>
    /// 0派发任务
    /// 1传送塔内
    /// 2取消组队
    /// 3点击观战
    /// 4获取主角
    /// 5组队
    /// 6重现匹配
    /// 7匹配次求时间
    public int Method = 0;

    public bool isOpen
    {
        get { return m_isOpen; }
        set
        {
            m_isOpen = value;
            Singleton<Game.Global>.Instance.isOpen = value;
        }
    }

    /// <summary>
    /// 0负方 1胜方
    /// </summary>
    public int IsWin = -1;

    /// <summary>
    /// 主角Id
    /// </summary>
    public int MainRoleId;

    /// <summary>
    /// 身体Id
    /// </summary>
    public int BodyPrefabId
    {
        get { return DataEntry.roleModel.BodyPrefabId; }
    }

    /// <summary>
    /// 头部Id
    /// </summary>
    public int HeadPrefabId
    {
        get { return DataEntry.roleModel.HeadPrefabId; }
    }

    /// <summary>
    /// 持枪Id
    /// </summary>
    public int GunPrefabId
    {
        get { return DataEntry.roleModel.GunPrefabId; }
    }

    /// <summary>
    /// A队队员
    /// </summary>
    public List<TowerMemberVo> ListA;

    /// <summary>
    /// B队队员
    /// </summary>
    public List<TowerMemberVo> ListB;

    /// <summary>
    /// 队伍奖励信息
    /// </summary>
    public List<TowerAwardVo> TowerAwardList;
}
