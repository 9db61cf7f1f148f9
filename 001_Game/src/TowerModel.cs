/*
 * Keeps the client state of the flag-tower dungeon: the capture points with their owning force,
 * the two sides with their scores and member stats, the win flag and the leave-award list.
 * FlagTowerDungeonInfo rebuilds points and members from the start message. The score, kill, death
 * and periodic tower messages then change those objects in place, matching points by gid and
 * members by role id. ResultCopyAward stores the win flag, which ResultLevelCopyAward later reads
 * when it builds the award list and asks Lua to open the award window.
 */
using System.Collections.Generic;
using Proto;
using Engine;
using UnityEngine;

public class TowerModel : BaseModel
{
    /// <summary>
    /// 旗子副本奖励
    /// </summary>
    public List<TowerAwardVo> TowerAwardList;

    /// <summary>
    /// 旗子列表
    /// </summary>
    public List<TowerVo> TowerList;

    /// <summary>
    /// 主角所在组
    /// </summary>
    public TowerTeamVo TeamA;

    /// <summary>
    /// 对手所在组
    /// </summary>
    public TowerTeamVo TeamB;

    /// <summary>
    /// 战斗副本结果
    /// </summary>
    public int IsWin = -1;

    /// <summary>
    /// TeamA and TeamB are created once and reused. Reset only clears their member lists.
    /// </summary>
    public TowerModel()
    {
        TowerAwardList = new List<TowerAwardVo>();
        TowerList = new List<TowerVo>();

        TeamA = new TowerTeamVo();
        TeamB = new TowerTeamVo();
    }


    /// <summary>
    /// 旗子副本开始
    /// </summary>
    /// <param name="info"></param>
    internal void FlagTowerDungeonInfo(Proto_S2C_Flagtower_Dungeon_info info)
    {
        // Reset runs first so a repeated start message replaces data instead of appending. IsWin
        // and the award list are left untouched.
        this.Reset();
        for (int i = 0; i < info.towers.Count; i++)
        {
            TowerVo vo = new TowerVo();
            vo.gid = info.towers[i].gid;
            vo.force = info.towers[i].force;
            TowerList.Add(vo);
        }
        //TeamA
        TeamA.force = info.sideA.force;
        TeamA.score = info.sideA.score;
        for (int i = 0; i < info.sideA.members.Count; i++)
        {
            // Every default of the member record is overwritten except order, which stays 1.
            TowerMemberVo vo = new TowerMemberVo();
            vo.roldId = info.sideA.members[i].roleId;
            vo.roleName = info.sideA.members[i].roleName;
            vo.level = info.sideA.members[i].lv;
            vo.btscore = info.sideA.members[i].btscore;
            vo.kills =  info.sideA.members[i].kills;
            vo.deaths = info.sideA.members[i].dead;
            TeamA.memberList.Add(vo);
        }

        //TeamB
        TeamB.force = info.sideB.force;
        TeamB.score = info.sideB.score;
        for (int i = 0; i < info.sideB.members.Count; i++)
        {
            TowerMemberVo vo = new TowerMemberVo();
            vo.roldId = info.sideB.members[i].roleId;
            vo.roleName = info.sideB.members[i].roleName;
            vo.level = info.sideB.members[i].lv;
            vo.btscore = info.sideB.members[i].btscore;
            vo.kills = info.sideB.members[i].kills;
            vo.deaths = info.sideB.members[i].dead;
            TeamB.memberList.Add(vo);
        }
    }

    /// <summary>
    /// 旗子副本积分改变
    /// </summary>
    /// <param name="info"></param>
    internal void FlagTowerScoreChange(Proto_S2C_Flagtower_Score_change info)
    {
        // Scores are replaced with the server's totals, not added to.
        TeamA.score = info.scoreA;
        TeamB.score = info.scoreB;
    }

    /// <summary>
    /// 根据ID 获取点的归属
    /// </summary>
    /// <param name="gid"></param>
    /// <returns></returns>
    public TowerVo GetTowerInfo(int gid)
    {
        // Returns the first point with that gid, or null.
        for (int i = 0; i < TowerList.Count; i++)
        {
            if (TowerList[i].gid == gid)
            {
                return TowerList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 旗子副本击杀次数
    /// </summary>
    /// <param name="info"></param>
    internal void FlagTowerKillChange(Proto_S2C_Flagtower_Kill_change info)
    {
        // A role found in neither side is ignored.
        int roleId = info.roleId;
        TowerMemberVo vo = GetMemberVo(roleId);
        if (vo != null)
        {
            vo.kills = info.kill;
        }
    }

    /// <summary>
    /// 旗子副本死亡次数
    /// </summary>
    /// <param name="info"></param>
    internal void FlagTowerDeathChange(Proto_S2C_Flagtower_Kill_change info)
    {
        // Reads the same message type as the kill handler, but uses its deadId and dead fields.
        int roleId = info.deadId;
        TowerMemberVo vo = GetMemberVo(roleId);
        if (vo != null)
        {
            vo.deaths = info.dead;
        }
    }

    /// <summary>
    /// 获取几方控制点的数量
    /// </summary>
    /// <param name="force">0.中立 1.密执安 2.俄亥俄</param>
    /// <returns></returns>
    public int GetTowerNumber(int force)
    {
        // Counts points whose force equals the argument. With forces 0, 1 and 1, GetTowerNumber(1)
        // returns 2.
        int result = 0;
        for (int i = 0; i < TowerList.Count; i++)
        {
            if (System.Convert.ToInt64(force) == TowerList[i].force)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// 从列表中转换为MemeberVo
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public TowerMemberVo GetMemberVo(int roleId)
    {
        // TeamA is searched first, so a role listed on both sides resolves to TeamA.
        TowerMemberVo vo = Find(TeamA.memberList, roleId);
        if (vo == null)
        {
            vo = Find(TeamB.memberList, roleId);
        }
        return vo;
    }

    /// <summary>
    /// 自己是否在主队
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public bool isTeamA(int roleId)
    {
        // True only for roles listed in TeamA.
        TowerMemberVo vo = Find(TeamA.memberList, roleId);
        return (vo != null);
    }

    /// <summary>
    /// 数据查找
    /// </summary>
    /// <param name="list"></param>
    /// <param name="roleId"></param>
    /// <returns></returns>
    private TowerMemberVo Find(List<TowerMemberVo> list, int roleId)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Both sides are widened to long, so this is a plain equality test.
            if (System.Convert.ToInt64(roleId) == list[i].roldId)
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 旗子副本定时更新
    /// </summary>
    /// <param name="info"></param>
    public void UpdateTowerListInfo(Proto_S2C_Flagtower_Tower_info info)
    {
        // Only points already known by gid are updated, and unknown gids are not added.
        List<Proto_p_tower_info> list = info.towers;
        for (int i = 0; i < list.Count; i++)
        {
            TowerVo vo = GetTowerInfo(list[i].gid);
            if (vo != null)
            {
                vo.force = list[i].force;
            }
        }
    }

    /// <summary>
    /// 击杀的个数由小到大排序
    /// </summary>
    /// <param name="list"></param>
    public List<TowerMemberVo> SortList(List<TowerMemberVo> list)
    {
        // Sorts the given list in place, lowest kills first, and returns the same list. List.Sort
        // is unstable, so members with equal kills may change order.
        list.Sort(new System.Comparison<TowerMemberVo>(this.ResultList));
        return list;
    }

    private int ResultList(TowerMemberVo left, TowerMemberVo right)
    {
        if (left.kills > right.kills)
        {
            return 1;
        }
        else if (left.kills == right.kills)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// 【旗子停留时间到】
    /// </summary>
    /// <param name="info"></param>
    public void ResultCopyAward(Proto_S2C_Flagtower_Tower_victory info)
    {
        // IsWin stays -1 until this message arrives.
        IsWin = info.isWin;
    }

    /// <summary>
    /// 【离开副本-副本奖励】
    /// </summary>
    /// <param name="info"></param>
    public void ResultLevelCopyAward(Proto_S2C_Flagtower_Leave_award info)
    {
        TowerEventParam param = new TowerEventParam();
        // The list is cleared and then seeded, so the two seeded entries always come first.
        TowerAwardList.Clear();
        InitData(TowerAwardList);
        for (int i = 0; i < info.awards.Count; i++)
        {
            int itemId = info.awards[i].itemProto;
            // The lookup also sees the seeded entries and earlier awards, and a match overwrites
            // its count. Awards (3, 50) and (1001, 2) give [3:50, 5:0, 1001:2]. A repeated id
            // keeps the later count.
            TowerAwardVo vo = GetTowerAwardVoByID(itemId);
            if (vo != null)
            {
                vo.ItemCount = info.awards[i].itemCnt;
            }
            else
            {
                vo = new TowerAwardVo();
                vo.ItemID = itemId;
                vo.ItemCount = info.awards[i].itemCnt;
                // Ids below 100 use the id as the icon. Larger ids take the icon from the item
                // config.
                if (vo.ItemID < 100)
                {
                    vo.icon = vo.ItemID;
                }
                else
                {
                    vo.icon = DataEntry.itemModel.GetItemVo(vo.ItemID).icon;
                }
                TowerAwardList.Add(vo);
            }
        }
        // The win flag is read through DataEntry.towerModel, not through this instance.
        param.IsWin = DataEntry.towerModel.IsWin;
        param.TowerAwardList = TowerAwardList;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, (int)WINDOW_DISPLAY_CONTROL.FLAGTOWERLEAVEAWARD, param);
    }

    /// <summary>
    /// 初始化数据，强制保证成功和失败都有下面两个图标出现
    /// </summary>
    /// <param name="List"></param>
    private void InitData(List<TowerAwardVo> List)
    {
        // Seeds entries 3 and 5 with count 0, each using its id as its icon.
        TowerAwardVo vo = new TowerAwardVo();
        vo.ItemID = 3;
        vo.ItemCount = 0;
        vo.icon = vo.ItemID;
        List.Add(vo);

        TowerAwardVo vo2 = new TowerAwardVo();
        vo2.ItemID = 5;
        vo2.ItemCount = 0;
        vo2.icon = vo2.ItemID;
        List.Add(vo2);
    }

    private TowerAwardVo GetTowerAwardVoByID(int id)
    {
        // Returns the first entry with that ItemID, or null.
        for (int i = 0; i < TowerAwardList.Count; i++)
        {
            if (TowerAwardList[i].ItemID.Equals(id))
            {
                return TowerAwardList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Clears points and members only. Scores, forces, IsWin and awards keep their values.
        this.TowerList.Clear();
        this.TeamA.memberList.Clear();
        this.TeamB.memberList.Clear();
    }
}

/// <summary>
/// One leave-award entry. ResultLevelCopyAward fills icon with the item id for ids below 100.
/// </summary>
[System.Serializable]
public class TowerAwardVo
{
    public int ItemID;
    public int ItemCount;
    public int icon;
}
