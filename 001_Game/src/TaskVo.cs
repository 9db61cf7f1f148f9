/*
 * Config row for a task, keyed by taskid. Several settings come in pairs of a raw string and a
 * parsed list: condId with condList, posTaskidList with taskList, rewards with rewardList, and
 * nodes with nodeList. Nothing here fills the lists from the strings. TaskRewardVo is the item
 * entry used by the reward lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TaskVo : IConfig<int>
{
    public int taskid;
    public string taskName;
    public int type;  //1主线任务、2每日任务、3活动任务、4悬赏任务、5运镖任务（运镖功能废弃）
    public int taskEvent; //领取/继续/提交  任务事件 1 领取 2 提交 3 任务进度 4 继续任务 5继续定位
    public int minLv;
    public int maxLv;
    public string condId;
    public List<int> condList;
    public int condNum;
    public string posTaskidList;
    public List<int> taskList;
    public string rewards;
    public List<TaskRewardVo> rewardList;
    public string taskInfo;
    public string briefInfo;
    public int taskDailymax;
    public int taskAutoreceive;
    public int taskSortid;
    public int recvDialogue;
    public int contiDialogue;
    public int commitDialogue;
    public string inginfo;
    public string endinfo;
    public string nodes;
    public List<int> nodeList;

    #region interface realization 接口

    public int GetKey()
    {
        return taskid;
    }

    #endregion
}

/// <summary>
/// One reward entry: an item id and the number of that item granted.
/// </summary>
[Serializable]
public class TaskRewardVo
{
    public int itemId;
    public int itemNum;
}
