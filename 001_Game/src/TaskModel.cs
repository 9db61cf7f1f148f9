/*
 * Holds the task configuration tables read from text configs and the server's latest task list,
 * and answers task queries for the rest of the game. The constructor registers five protocol
 * handlers. The full-list handler replaces m_protoTaskList, and the other handlers merge
 * single-task updates or store guild ring counters and rewards; each then dispatches events to C#
 * and Lua listeners. The Parse* methods must run before lookups, because they fill the
 * dictionaries and expand packed string fields into lists on each VO. Query methods join config
 * VOs with server task info to produce states, descriptions, per-NPC lists, sorted main and branch
 * lists and reward lists. TaskPathing uses the same data to send the player toward a task's NPC,
 * door or window.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine;
using Engine.Utility;
using ProtoCmd = System.UInt16;


/// <summary>
///  任务数据层
///  玩家的任务完成经由这个数据层传达
/// </summary>
public class TaskModel : BaseModel
{
    /// <summary>
    /// Set by OnTaskListUpdate to the first id in the done list, then read and reset to 0 by
    /// TriggerNewbie.
    /// </summary>
    public int curTask_Id = 0;
    /// <summary>
    /// Stays true until the first TriggerNewbie call, which therefore fires no script trigger.
    /// </summary>
    public bool isFirstLoad = true;
    /// <summary>
    /// Task configs keyed by task id, filled by ParseConfig; every GetTaskVoById lookup reads this
    /// dictionary.
    /// </summary>
    private Dictionary<int, TaskVo> m_dictTask;
    /// <summary>
    /// Dialogue node configs keyed by node id, filled by ParseTaskNodeConfig.
    /// </summary>
    private Dictionary<int, TaskNodeVo> m_dictNode;
    /// <summary>
    /// Guild ring reward rows keyed by ring count, looked up with CurrentRing in GetTaskRewardList.
    /// </summary>
    private Dictionary<int, RingTaskAwardVo> m_dictRingAward;

    /// <summary>
    /// 目标副本id(0：主城; -1：无)
    /// </summary>
    public int TargetSceneId = -1;
    /// <summary>
    /// 任务追踪记录
    /// </summary>
    public Dictionary<int, float> TaskTracingTimeRecord;
    /// <summary>
    /// 当前追踪的任务,不用于脚本触发。
    /// </summary>
    public int CurrentTrackingTask = -1;

    /// <summary>
    /// 当前公会环数
    /// </summary>
    public int CurrentRing = 0;
    /// <summary>
    /// 当前轮数
    /// </summary>
    public int CurrentLoop = 0;
    /// <summary>
    /// 当前休息环数
    /// </summary>
    public int CurrentRestRing = 0;
    /// <summary>
    /// 当前送出的结晶
    /// </summary>
    public int CurrentCrystal = 0;
    /// <summary>
    /// 是否可以继续下一轮
    /// </summary>
    public int CanAcceptNextLoop = 0;
    /// <summary>
    /// Loop multiplier rows keyed by loop count. GetTaskRewardList looks them up with CurrentLoop,
    /// and the indexer throws KeyNotFoundException when a loop has no row.
    /// </summary>
    public Dictionary<int, GuildLoopMulVo> m_dictGuildLoopMultConf;
    /// <summary>
    /// 取得完成公会任务信息后接着请求快递导航
    /// </summary>
    public TaskNavigateToNpc navigateToNpc = null;
    /// <summary>
    /// Last full task list message. OnSingleTaskInfoUpdate edits its taskInfoList in place, and it
    /// stays null until the first list arrives.
    /// </summary>
    private Proto_S2C_Task_Task_list m_protoTaskList;

    /// <summary>
    /// Replaced wholesale each time a loop reward message arrives.
    /// </summary>
    public List<Proto_p_award_info> CurrentLoopAwardInfo;

    /// <summary>
    /// 剩余环数
    /// </summary>
    public int TotalGuildRingCount = 0;
    /// <summary>
    /// Starts as an empty list. After each server update it refers to the same List object as
    /// m_protoTaskList.taskInfoList, so sorting one reorders the other.
    /// </summary>
    public List<Proto_p_task_info> TaskInfoList;//要展示在右顶任务列表中的任务
    /// <summary>
    /// Assigned only in OnTaskListUpdate, where it shares the message's done list object.
    /// </summary>
    public List<short> DoneTaskList;//今天完成的主线任务

    public bool isTaskTri = false;
    public int curTask = 0;
    public bool taskTurn = true;

    /// <summary>
    /// Handlers are registered here, so the model has to exist before the first task messages
    /// arrive or those messages are not seen by it.
    /// </summary>
    public TaskModel()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Task_Task_list, OnTaskListUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Task_One_task, OnSingleTaskInfoUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Guild_Loop_task_info, OnRingTaskInfoArrive);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Guild_Loop_reward, OnLoopRewardInfoArrive);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Task_Sumbit_task_result, OnSubmitResultArrive);

        // An empty list lets the list queries loop zero times before any server data arrives.
        TaskInfoList = new List<Proto_p_task_info>();

        // Read by MainTaskInfoCompareFunc to order tasks that can be handed in. Nothing in this
        // class writes to it, so entries come from outside.
        TaskTracingTimeRecord = new Dictionary<int, float>();
    }

    /// <summary>
    /// Loads the task table and expands the condId, posTaskidList and rewards strings into lists on
    /// each VO. The guild ring total is reset before counting so that a second call does not add to
    /// the first count.
    /// </summary>
    public void ParseConfig(string tableName, string errorTips)
    {
        m_dictTask = TextReader.ReadConfigs<int, TaskVo>(tableName, errorTips);
        TotalGuildRingCount = 0;
        foreach (KeyValuePair<int, TaskVo> pair in m_dictTask)
        {
            // Expands the bracketed id string into condList. TaskPathing later reads condList[0]
            // as the target scene id.
            ParseTaskList(pair.Value.condId, out pair.Value.condList);
            ParseTaskList(pair.Value.posTaskidList, out pair.Value.taskList);
            ParseReward(pair.Value.rewards, out pair.Value.rewardList);
            // Each task row of type 3 adds one to TotalGuildRingCount. With three such rows, the
            // result is 3.
            if (pair.Value.type == 3)
                TotalGuildRingCount++;
        }
    }

    /// <summary>
    /// Loads the dialogue nodes and splits each node's content string into contentList.
    /// </summary>
    public void ParseTaskNodeConfig(string tableName, string errorTips)
    {
        m_dictNode = TextReader.ReadConfigs<int, TaskNodeVo>(tableName, errorTips);
        foreach (KeyValuePair<int, TaskNodeVo> pair in m_dictNode)
        {
            ParseDialogContent(pair.Value.content, out pair.Value.contentList);
        }
    }

    /// <summary>
    /// Both the base and the additional reward strings of each ring row become TaskRewardVo lists.
    /// </summary>
    public void ParseGuildRingAwardConfig(string tableName, string errorTips)
    {
        m_dictRingAward = TextReader.ReadConfigs<int, RingTaskAwardVo>(tableName, errorTips);
        foreach (KeyValuePair<int, RingTaskAwardVo> pair in m_dictRingAward)
        {
            ParseReward(pair.Value.baseReward, out pair.Value.baseRewardList);
            ParseReward(pair.Value.addtionalReward, out pair.Value.addtionalRewardList);
        }
    }

    /// <summary>
    /// Stored as read, with no field expansion.
    /// </summary>
    public void ParseGulidLoopMultConf(string tableName, string errorTips)
    {
        m_dictGuildLoopMultConf = TextReader.ReadConfigs<int, GuildLoopMulVo>(tableName, errorTips);
    }

    /// <summary>
    /// Fires at most one script trigger per call, because the two conditions differ only in
    /// TaskIsDone. The trigger is ACCEPT_TASK if the id is not yet done and FINISH_TASK if it is.
    /// TaskIsDone reads m_protoTaskList, so a positive curTask_Id needs a task list to have
    /// arrived.
    /// </summary>
    public void TriggerNewbie()
    {
        if (curTask_Id > 0 && !TaskIsDone(curTask_Id) && !isFirstLoad)
        {
            ScriptTriggerManager.Instance.Trigger("ACCEPT_TASK", curTask_Id.ToString());
        }
        if (curTask_Id > 0 && TaskIsDone(curTask_Id) && !isFirstLoad)
        {
            ScriptTriggerManager.Instance.Trigger("FINISH_TASK", curTask_Id.ToString());
        }
        // Clearing the id stops the same task from triggering again until the next list update
        // sets it.
        curTask_Id = 0;
        isFirstLoad = false;
    }

    /// <summary>
    /// ",1,2,3"格式string转List<int>
    /// </summary>
    /// <param name="taskStr"></param>
    private void ParseTaskList(string taskStr, out List<int> taskList)
    {
        // Drops the first and last characters and splits the rest on commas. For example,
        // "[101,102]" gives the list 101, 102.
        taskList = new List<int>();
        // "[]" yields an empty list. A string shorter than two characters would make Substring
        // throw, and a non-numeric item would make int.Parse throw.
        if (!taskStr.Equals("[]"))
        {
            string tempStr = taskStr.Substring(1, taskStr.Length - 2);
            string[] taskIdArray = tempStr.Split(',');
            for (int i = 0; i < taskIdArray.Length; i++)
            {
                taskList.Add(int.Parse(taskIdArray[i]));
            }
        }

    }

    /// <summary>
    /// Entries are separated by '|' and each entry holds "itemId,itemNum". For example,
    /// "1001,5|1002,10" gives two rewards: item 1001 with 5 and item 1002 with 10.
    /// </summary>
    private void ParseReward(string rewardStr, out List<TaskRewardVo> rewardList)
    {
        rewardList = new List<TaskRewardVo>();
        string[] strArray1 = rewardStr.Split('|');
        for (int i = 0; i < strArray1.Length; i++)
        {
            string strArray = strArray1[i];
            string[] array = strArray.Split(',');
            // An entry that does not split into exactly two parts ends parsing. Rewards added
            // before it are kept and entries after it are dropped. An empty string splits into one
            // empty entry, so it gives an empty list.
            if (array.Length != 2)
            {
                return;
            }
            TaskRewardVo rewardTemp = new TaskRewardVo();
            rewardTemp.itemId = int.Parse(array[0]);
            rewardTemp.itemNum = int.Parse(array[1]);
            rewardList.Add(rewardTemp);
        }
    }

    /// <summary>
    /// Splits on '|' without removing empty entries, so "a||b" gives three strings with an empty
    /// middle one.
    /// </summary>
    private void ParseDialogContent(string dialogStr, out List<string> dialogList)
    {
        dialogList = new List<string>();
        string[] dialogArray = dialogStr.Split('|');
        for (int i = 0; i < dialogArray.Length; i++)
        {
            string dialogTemp = dialogArray[i];
            dialogList.Add(dialogTemp);
        }
    }

    /// <summary>
    /// Returns null for an id missing from the table. GetTaskType, GetTaskListByNPCId,
    /// GetDescInfoByTaskState and TaskPathing check for that null.
    /// </summary>
    public TaskVo GetTaskVoById(int taskId)
    {
        TaskVo taskTemp = null;
        m_dictTask.TryGetValue(taskId, out taskTemp);
        return taskTemp;
    }

    public TaskNodeVo GetTaskNodeVoById(int taskNodeId)
    {
        TaskNodeVo node = null;
        // Node id 0 returns null without a lookup. Callers treat a null node as a task step with
        // no NPC.
        if (taskNodeId == 0) return null;
        m_dictNode.TryGetValue(taskNodeId, out node);

        return node;
    }

    public RingTaskAwardVo GetRingAwardVoByRingCnt(int ringCnt)
    {
        // Indexer lookup, so a ring count with no config row throws KeyNotFoundException.
        return m_dictRingAward[ringCnt];
    }

    public GuildLoopMulVo GetGuildLoopMulVoByLoop(int loopCnt)
    {
        return m_dictGuildLoopMultConf[loopCnt];
    }

    /// <summary>
    /// 已完成日常任务数量（数据层）
    /// </summary>
    /// <returns></returns>
    public int GetDoneDailyTaskCount()
    {
        // Counts the ids in the latest full list's doneDailys. The count is not limited by role
        // level.
        return (m_protoTaskList.doneDailys.Count);
    }

    public int GetTotalGuildRingCount()
    {
        // The current ring plus the remaining rings; CurrentRing 3 and CurrentRestRing 7 give 10.
        // Both come from the last ring info message, and this sum is separate from the
        // TotalGuildRingCount field.
        return CurrentRestRing + CurrentRing;
    }

    /// <summary>
    /// 总日常任务数量
    /// </summary>
    /// <returns></returns>
    public int GetTotalDailyTaskCount()
    {
        // Counts listed DAILY tasks whose minLv the role has reached, then adds the done dailies.
        // Two open listed dailies plus three done gives 5. Ids missing from config and tasks above
        // the role's level are skipped.
        int dailyCnt = 0;
        for (int i = 0; i < m_protoTaskList.taskInfoList.Count; i++)
        {
            int taskId = m_protoTaskList.taskInfoList[i].taskId;
            TaskVo taskVoTemp = GetTaskVoById(taskId);
            if (taskVoTemp == null)
                continue;
            if (taskVoTemp.type == (int)TASK_TYPE.DAILY)
            {
                if (DataEntry.roleModel.Lv < taskVoTemp.minLv)
                    continue;
                dailyCnt++;
            }
        }
        return dailyCnt + GetDoneDailyTaskCount();
    }
    public Proto_S2C_Task_Task_list GetTaskInfoList()
    {
        return this.m_protoTaskList;
    }

    public Proto_p_task_info GetTaskInfoById(int taskId)
    {
        // Linear search of the full list. Returns null when the id is absent, which GetTaskState
        // turns into CAN_BE_DONE.
        for (int i = 0; i < m_protoTaskList.taskInfoList.Count; i++)
        {
            if (m_protoTaskList.taskInfoList[i].taskId == taskId) return m_protoTaskList.taskInfoList[i];
        }
        return null;
    }

    /// <summary>
    /// 找到跟传入npc有关的任务
    /// </summary>
    public List<TaskVo> GetTaskListByNPCId(int npcId)
    {
        // A task goes into the list when the dialogue node for its current state belongs to npcId.
        // CAN_BE_DONE uses commitDialogue, ACCEPTABLE uses recvDialogue and GOING_ON uses
        // contiDialogue. Tasks in other states, tasks above the role's level and tasks without
        // config never match. The continue after each Add keeps every task in the list at most
        // once.
        List<TaskVo> list = new List<TaskVo>();
        for (int i = 0; i < TaskInfoList.Count; i++)
        {
            TaskVo taskvo = GetTaskVoById(TaskInfoList[i].taskId);
            if (taskvo == null)
            {
                continue;
            }
            // Each id comes from TaskInfoList itself, so GetTaskState returns the server status
            // rather than the not-found fallback.
            TASK_STATE taskState = GetTaskState(TaskInfoList[i].taskId);
            //未开放的任务
            if (taskvo.minLv > DataEntry.roleModel.Lv)
            { continue; }

            if (taskState == TASK_STATE.CAN_BE_DONE)
            {
                TaskNodeVo node = GetTaskNodeVoById(taskvo.commitDialogue);
                if (node == null)
                    continue;
                if (node.npcId == npcId)
                {
                    list.Add(taskvo);
                    continue;
                }
            }
            if (taskState == TASK_STATE.ACCEPTABLE)
            {
                TaskNodeVo node = GetTaskNodeVoById(taskvo.recvDialogue);
                if (node == null)
                {
                    continue;
                }
                if (node.npcId == npcId)
                {
                    list.Add(taskvo);
                    continue;
                }
            }
            if (taskState == TASK_STATE.GOING_ON)
            {
                TaskNodeVo node = GetTaskNodeVoById(taskvo.contiDialogue);
                if (node == null)
                {
                    continue;
                }
                if (node.npcId == npcId)
                {
                    list.Add(taskvo);
                    continue;
                }
                continue;
            }
        }
        return list;
    }

    /// <summary>
    /// 公会任务
    /// </summary>
    /// <returns></returns>
    public TaskVo GetGuildRingtTaskInfoVo()
    {
        for (int i = 0; i < TaskInfoList.Count; i++)
        {
            // Returns the first GUILD_RING task in TaskInfoList's current sorted order, or null
            // when the list holds none.
            if (GetTaskVoById(TaskInfoList[i].taskId).type == (int)TASK_TYPE.GUILD_RING)
            {
                return GetTaskVoById(TaskInfoList[i].taskId);
            }
        }
        return null;
    }

    /// <summary>
    /// 获取主线任务列表数据
    /// </summary>
    /// <returns></returns>
    public List<Proto_p_task_info> GetMainTaskInfoList()
    {
        // Keeps only MAIN-type entries and sorts the new list with MainTaskInfoCompareFunc, so
        // TaskInfoList's own order is not changed.
        List<Proto_p_task_info> mainTaskInfoList = new List<Proto_p_task_info>();
        for (int i = 0; i < TaskInfoList.Count; i++)
        {
            if (GetTaskVoById(TaskInfoList[i].taskId).type == (int)TASK_TYPE.MAIN)
            {
                mainTaskInfoList.Add(TaskInfoList[i]);
            }
        }
        mainTaskInfoList.Sort(MainTaskInfoCompareFunc);
        return mainTaskInfoList;
    }

    /// <summary>
    /// 获取支线任务列表数据
    /// </summary>
    /// <returns></returns>
    public List<Proto_p_task_info> GetBranchTaskInfoList()
    {
        // Every non-MAIN entry counts as a branch entry here. Type 3 entries are moved to the
        // front by BranchTaskInfoCompareFunc.
        List<Proto_p_task_info> branchTaskInfoList = new List<Proto_p_task_info>();
        for (int i = 0; i < TaskInfoList.Count; i++)
        {
            if (GetTaskVoById(TaskInfoList[i].taskId).type != (int)TASK_TYPE.MAIN)
            {
                branchTaskInfoList.Add(TaskInfoList[i]);
            }
        }
        branchTaskInfoList.Sort(BranchTaskInfoCompareFunc);
        return branchTaskInfoList;
    }

    /// <summary>
    /// 获取任务奖励列表
    /// 目前只有公会任务的奖励做过算法处理
    /// </summary>
    public List<TaskRewardVo> GetTaskRewardList(int taskId)
    {
        // Only GUILD_RING tasks get computed rewards. Every other type gets its config reward
        // list.
        TaskVo vo = GetTaskVoById(taskId);
        //公会任务
        if (vo.type == (int)TASK_TYPE.GUILD_RING)
        {
            // Each additional reward is scaled as floor(itemNum × guildTaskP2 at the guild level ×
            // guildTaskP1 at the role level × loop mult). For example, 100 × 1.2 × 1.5 × 2 gives
            // 360. The base rewards and then the task's own rewards are merged in by item id.
            RingTaskAwardVo ringAwardTemp = GetRingAwardVoByRingCnt(CurrentRing);
            List<TaskRewardVo> rewardList = ringAwardTemp.baseRewardList;
            // The scaled rewards go into new objects, and CombineRewardList only changes entries
            // of this list, so the config VOs' lists are not modified.
            List<TaskRewardVo> additionalRewardList = new List<TaskRewardVo>();
            float jobBounsRatio = DataEntry.lvParamModel.GetLvParamVoByLv(DataEntry.roleModel.GuildLv).guildTaskP2;
            float ringBounsRatio = DataEntry.lvParamModel.GetLvParamVoByLv(DataEntry.roleModel.Lv).guildTaskP1;
            for (int i = 0; i < ringAwardTemp.addtionalRewardList.Count; i++)
            {
                TaskRewardVo rewardVo = new TaskRewardVo();
                rewardVo.itemId = ringAwardTemp.addtionalRewardList[i].itemId;
                rewardVo.itemNum = Mathf.FloorToInt(ringAwardTemp.addtionalRewardList[i].itemNum * jobBounsRatio * ringBounsRatio * GetGuildLoopMulVoByLoop(CurrentLoop).mult);
                additionalRewardList.Add(rewardVo);
            }
            CombineRewardList(ref additionalRewardList, rewardList);
            CombineRewardList(ref additionalRewardList, vo.rewardList);
            return additionalRewardList;
        }
        else
        {
            // Returns the list stored on the config VO itself, with no copy, so any change a
            // caller makes to it alters the config data.
            return vo.rewardList;
        }
    }

    public int GetNeedBackpackSlotCnt(int taskId)
    {
        // Counts reward entries with itemId above 100. For rewards 100, 2001 and 2002, it needs 2
        // slots.
        List<TaskRewardVo> rewardTemp = GetTaskRewardList(taskId);
        int needCnt = 0;
        for (int i = 0; i < rewardTemp.Count; i++)
        {
            if (rewardTemp[i].itemId > 100)//特权的itemid为100,格子id大于100
                needCnt++;
        }
        return needCnt;
    }

    /// <summary>
    /// For each source entry, the count is added to the first target entry with the same item id,
    /// or a copy of the entry is appended. Target {A:5} with source {A:2, B:1} becomes {A:7, B:1}.
    /// The source list and its objects are never changed.
    /// </summary>
    private void CombineRewardList(ref List<TaskRewardVo> targetList, List<TaskRewardVo> combineList)
    {
        for (int i = 0; i < combineList.Count; i++)
        {
            bool isNewType = true;
            for (int j = 0; j < targetList.Count; j++)
            {
                if (combineList[i].itemId == targetList[j].itemId)
                {
                    isNewType = false;
                    targetList[j].itemNum += combineList[i].itemNum;
                    break;
                }
            }
            if (isNewType)
            {
                TaskRewardVo rewardCopy = new TaskRewardVo();
                rewardCopy.itemId = combineList[i].itemId;
                rewardCopy.itemNum = combineList[i].itemNum;
                targetList.Add(rewardCopy);
            }
        }
    }

    /// <summary>
    /// 根据任务ID获取任务类型
    /// </summary>
    public TASK_TYPE GetTaskType(int taskId)
    {
        // A task id missing from config is reported as MAIN.
        TaskVo taskTemp = GetTaskVoById(taskId);
        if (taskTemp == null)
            return TASK_TYPE.MAIN;
        return (TASK_TYPE)taskTemp.type;
    }

    /// <summary>
    /// 根据任务状态获取任务状态
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns></returns>
    public TASK_STATE GetTaskState(int taskId)
    {
        // An id not in the server list is reported as CAN_BE_DONE. Otherwise the server's numeric
        // status is cast straight to TASK_STATE.
        Proto_p_task_info task = GetTaskInfoById(taskId);
        if (task == null)
        {
            return TASK_STATE.CAN_BE_DONE;
        }
        return (TASK_STATE)task.status;
    }

    public bool HasAcceptedTask(int taskId)
    {
        // True only for GOING_ON, so an id not in the list counts as not accepted.
        TASK_STATE taskState = GetTaskState(taskId);
        return taskState == TASK_STATE.GOING_ON;
    }

    public bool TaskIsDone(int taskId)
    {
        // Linear scan of the full list's done ids; it needs a task list to have arrived.
        for (int i = 0; i < m_protoTaskList.doneTaskList.Count; i++)
        {
            if (m_protoTaskList.doneTaskList[i] == taskId) return true;
        }
        return false;
    }

    /// <summary>
    /// 最好的方案是直接MVC架构下推送出来数据List<Proto_p_task_info>而不每次都送整个协议出来
    /// </summary>
    public void SortAgain()
    {
        // Re-points TaskInfoList at the message's list and sorts it in place. Because the two
        // share one object, the message's list is reordered as well.
        TaskInfoList = m_protoTaskList.taskInfoList;
        TaskInfoList.Sort(CompareTaskIdFunc);
    }

    private void OnTaskListUpdate(ProtoBase protoData)
    {
        // The message replaces the previous list outright; entries merged earlier by single-task
        // updates are not kept.
        Proto_S2C_Task_Task_list list = protoData as Proto_S2C_Task_Task_list;

        this.m_protoTaskList = list;
        this.TaskInfoList = this.m_protoTaskList.taskInfoList;
        this.DoneTaskList = this.m_protoTaskList.doneTaskList;

        // The list is sorted before the dispatches below, so listeners receive it in display
        // order. Lua gets the message object, and C# listeners get only the event.
        this.TaskInfoList.Sort(CompareTaskIdFunc);

        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_TASK_LIST_UPDATE, list);
        GameDispatcher.Dispatch(CSharpGameEvent.C2L_TASK_LIST_UPDATE);

        // curTask_Id is updated only when the done list is non-empty; otherwise the earlier value
        // stays for TriggerNewbie.
        if (m_protoTaskList.doneTaskList.Count > 0)
        {
            curTask_Id = m_protoTaskList.doneTaskList[0];
        }
    }

    public string GetDescInfoByTaskState(int taskId)
    {
        // The text starts as briefInfo and each matching state replaces it with a state-specific
        // text and suffix. For NOT_ACCEPTABLE with minLv 20, the suffix is "(20级可接)". States not
        // listed keep plain briefInfo.
        TASK_STATE taskState = this.GetTaskState(taskId);
        TaskVo taskVo = GetTaskVoById(taskId);
        if (taskVo == null)
            return "非法任务ID";
        else
        {
            string descInfo = taskVo.briefInfo;
            if (taskState == TASK_STATE.GOING_ON) { descInfo = taskVo.inginfo + "(进行中)"; }
            if (taskState == TASK_STATE.CAN_BE_DONE) { descInfo = taskVo.endinfo + "(可交付)"; }
            if (taskState == TASK_STATE.NOT_ACCEPTABLE) { descInfo = taskVo.briefInfo + "(" + taskVo.minLv.ToString() + "级可接)"; }
            if (taskState == TASK_STATE.ACCEPTABLE) { descInfo = taskVo.briefInfo + "(可接)"; }
            return descInfo;
        }
    }

    private void OnSingleTaskInfoUpdate(ProtoBase protoData)
    {
        Proto_S2C_Task_One_task updateSingleTask = protoData as Proto_S2C_Task_One_task;

        // Merges each incoming entry by taskId: an existing entry is replaced and a new one is
        // appended. It edits m_protoTaskList, so a full list must have arrived first.
        for (int i = 0; i < updateSingleTask.taskInfo.Count; i++)
        {
            bool hasSet = false;
            for (int j = 0; j < m_protoTaskList.taskInfoList.Count; j++)
            {
                if (updateSingleTask.taskInfo[i].taskId == m_protoTaskList.taskInfoList[j].taskId)
                {
                    m_protoTaskList.taskInfoList[j] = updateSingleTask.taskInfo[i];
                    hasSet = true;
                    break;
                }
            }

            if (!hasSet)
            {
                m_protoTaskList.taskInfoList.Add(updateSingleTask.taskInfo[i]);
            }
        }

        // Only C# listeners are told here, and they are notified before the re-sort below; Lua
        // hears only about full list updates.
        GameDispatcher.Dispatch(CSharpGameEvent.C2L_TASK_LIST_UPDATE);

        this.TaskInfoList = m_protoTaskList.taskInfoList;
        // TaskInfoList already points at this list, so this call re-sorts the merged entries for
        // display.
        this.TaskInfoList.Sort(CompareTaskIdFunc);
    }

    private void OnSubmitResultArrive(ProtoBase protoData)
    {
        Proto_S2C_Task_Sumbit_task_result list = protoData as Proto_S2C_Task_Sumbit_task_result;
        // Forwards the submit result to Lua unchanged; this model keeps no state from it.
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_TASK_SUBMIT_RESULT_ARRIVE, list);
    }

    private void OnRingTaskInfoArrive(ProtoBase protocalData)
    {
        Proto_S2C_Guild_Loop_task_info list = protocalData as Proto_S2C_Guild_Loop_task_info;

        // All five counters are overwritten from the message before any branching.
        CurrentRing = (int)list.link;
        CurrentLoop = (int)list.loop;
        CurrentRestRing = (int)list.res_link;
        CanAcceptNextLoop = (int)list.can_finsh;
        CurrentCrystal = (int)list.today_crystal;
        // When the server allows another loop and CurrentLoop is below 10, a new ring task is
        // requested at once and no event is dispatched. For example, can_finsh 1 with loop 3 sends
        // a request, while loop 10 dispatches the info event instead.
        if (CanAcceptNextLoop == 1 && CurrentLoop < 10)
        {
            ProtoRequest.ReqNewRingTask();
        }
        else
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.GLOBAL_TASK_GUILDRINGINFO_ARRIVE);
            GameDispatcher.Dispatch(CSharpGameEvent.GLOBAL_TASK_GUILDRINGINFO_ARRIVE);
        }
    }

    private void OnLoopRewardInfoArrive(ProtoBase protocalData)
    {
        Proto_S2C_Guild_Loop_reward list = protocalData as Proto_S2C_Guild_Loop_reward;
        // The award list is stored before the events fire, so listeners can read
        // CurrentLoopAwardInfo right away.
        CurrentLoopAwardInfo = list.award_list;
        GameDispatcher.DispatchToLua(CSharpGameEvent.GLOBAL_TASK_GUILDRING_AWARDINFO_ARRIVE);
        GameDispatcher.Dispatch(CSharpGameEvent.GLOBAL_TASK_GUILDRING_AWARDINFO_ARRIVE);
    }

    private void OnSumbitTaskResult(ProtoBase protocalData)
    {
        Proto_S2C_Task_Sumbit_task_result list = protocalData as Proto_S2C_Task_Sumbit_task_result;
    }

    private int SortMainTaskFunc(Proto_p_task_info x, Proto_p_task_info y)
    {
        // Orders by task type ascending, then by task id ascending, returning 0 only for equal
        // ids.
        TaskVo taskX = GetTaskVoById(x.taskId);
        TaskVo taskY = GetTaskVoById(y.taskId);
        if (taskX.type < taskY.type) { return -1; }
        else if (taskX.type == taskY.type)
        {
            if (x.taskId < y.taskId) { return -1; }
            else if (x.taskId == y.taskId) { return 0; }
            else { return 1; }
        }
        else { return 1; }
    }

    /// <summary>
    /// 先按照任务大类排序，再按照当前简要第一项排序，最后比较TaskId
    /// </summary>
    private int CompareTaskIdFunc(Proto_p_task_info x, Proto_p_task_info y)
    {
        // Orders by type ascending, then by state descending (higher enum values first), then by
        // taskSortid ascending. Equal sort ids return 0, and List.Sort is not stable, so such
        // entries may swap on each sort.
        TaskVo taskX = GetTaskVoById(x.taskId);
        TaskVo taskY = GetTaskVoById(y.taskId);
        // A pair where either id has no config is ordered -1 without further comparison.
        if (taskX == null || taskY == null) return -1;
        if (taskX.type < taskY.type) { return -1; }
        else if (taskX.type == taskY.type)
        {
            TASK_STATE taskFx = GetTaskState(x.taskId);
            TASK_STATE taskFy = GetTaskState(y.taskId);
            if (taskFx > taskFy) { return -1; }//挑状态大的往前排（比如说挑可交接的往前排）
            else if (taskFx == taskFy)
            {
                if (taskX.taskSortid < taskY.taskSortid) { return -1; }
                else if (taskX.taskSortid == taskY.taskSortid) { return 0; }
                else { return 1; }
            }
            else { return 1; }
        }
        else { return 1; }
    }

    private int MainTaskInfoCompareFunc(Proto_p_task_info x, Proto_p_task_info y)
    {
        // Tasks that can be handed in come first. Among them, a task with a tracing time comes
        // before one without, and a later time comes before an earlier one, so 5.0 sorts ahead of
        // 3.0. All other pairs are ordered by task id ascending.
        TaskVo taskX = GetTaskVoById(x.taskId);
        TaskVo taskY = GetTaskVoById(y.taskId);
        if (GetTaskState(x.taskId) == TASK_STATE.CAN_BE_DONE && GetTaskState(y.taskId) == TASK_STATE.CAN_BE_DONE)
        {//都可以完成，那么按照鼠标点击的时间来排列
            bool hasRecordX = TaskTracingTimeRecord.ContainsKey((int)x.taskId);
            bool hasRecordY = TaskTracingTimeRecord.ContainsKey((int)y.taskId);
            if (hasRecordX && hasRecordY)
            {
                // Equal recorded times return 1, so such a pair is not treated as equal.
                if (TaskTracingTimeRecord[(int)x.taskId] > TaskTracingTimeRecord[(int)y.taskId]) { return -1; }
                else { return 1; }
            }
            else if (hasRecordX == true && hasRecordY == false) { return -1; }
            else if (hasRecordX == false && hasRecordY == true) { return 1; }
            else
            {
                return 0;
            }
        }
        else if (GetTaskState(x.taskId) == TASK_STATE.CAN_BE_DONE && GetTaskState(y.taskId) != TASK_STATE.CAN_BE_DONE) { return -1; }
        else if (GetTaskState(x.taskId) != TASK_STATE.CAN_BE_DONE && GetTaskState(y.taskId) == TASK_STATE.CAN_BE_DONE) { return 1; }
        else
        {
            if (x.taskId < y.taskId) return -1;
            else if (x.taskId > y.taskId) return 1;
            else return 0;
        }
    }

    private int BranchTaskInfoCompareFunc(Proto_p_task_info x, Proto_p_task_info y)
    {
        TaskVo taskX = GetTaskVoById(x.taskId);
        TaskVo taskY = GetTaskVoById(y.taskId);
        // Type 3 tasks are placed ahead of all other branch tasks. Pairs that are both type 3, or
        // both not type 3, fall back to MainTaskInfoCompareFunc.
        if (taskX.type == 3 && taskY.type != 3) { return -1; }
        else if (taskX.type != 3 && taskY.type == 3) { return 1; }
        else
        {
            return MainTaskInfoCompareFunc(x, y);
        }
    }

    /// <summary>
    /// Guides the player toward the next step of a task. The step is chosen from the task's state:
    /// for ACCEPTABLE or CAN_BE_DONE it goes to the step's NPC, and for GOING_ON it acts on
    /// taskEvent by walking to a door, opening a window or finding an NPC. Negative ids return
    /// without any change.
    /// </summary>
    public void TaskPathing(int taskId)
    {
        if (taskId < 0)
        {
            return;
        }
        // TargetSceneId is reset to 0 on each call, and only the copy-door cases below set it to
        // another scene.
        DataEntry.taskModel.TargetSceneId = 0;
        TASK_STATE taskState = this.GetTaskState(taskId);
        TaskVo taskVo = GetTaskVoById(taskId);
        if (taskVo == null)
        {
            QuickTips.ShowRedQuickTips("非法任务ID :" + taskId.ToString());
        }
        else
        {
            // recvDialogue is the default, so states not handled in the switch, such as
            // NOT_ACCEPTABLE, also use the accept dialogue.
            int dialogue = taskVo.recvDialogue;
            switch (taskState)
            {
                case TASK_STATE.ACCEPTABLE:
                    dialogue = taskVo.recvDialogue;
                    break;
                case TASK_STATE.CAN_BE_DONE:
                    dialogue = taskVo.commitDialogue;
                    break;
                case TASK_STATE.GOING_ON:
                    dialogue = taskVo.contiDialogue;
                    break;
            }
            TaskNodeVo node = GetTaskNodeVoById(dialogue);

            // The level check runs before any routing, so an under-level player only gets the tip
            // and nothing else changes.
            if (DataEntry.roleModel.Lv < taskVo.minLv)
            {
                QuickTips.ShowRedQuickTips("角色等级不足" + taskVo.minLv + "，\"单挑、团战\"可获得大量经验哦。");
                return;
            }
            // GOING_ON tasks go on without a node because most of their events do not use an NPC.
            // Other states need the node's NPC to route anywhere.
            if (node == null && taskState != TASK_STATE.GOING_ON)
            {
                // 可能会走到这里的几个情况
                // 1、任务npc 为0
                return;
            }
            if (taskState == TASK_STATE.GOING_ON)
            {
                int doorId;
                SceneObjVo targetDoorVoTemp;
                Vector3 targetDoorPosTemp = new Vector3();
                switch (taskVo.taskEvent)
                {
                    // Uses fixed door 102 and takes the scene from condList[0], which must be
                    // non-empty or indexing throws. Within 1 unit of the door, nothing is
                    // dispatched.
                    case (int)Proto_p_task_event.SRV_TASK_CLICK_MINE://40
                        doorId = 102;
                        targetDoorVoTemp = DoorManager.Instance.GetSceneCopyDoorById(doorId);
                        if (targetDoorVoTemp != null)
                        {
                            DataEntry.taskModel.TargetSceneId = taskVo.condList[0];
                            targetDoorPosTemp = new Vector3(targetDoorVoTemp.bornx, targetDoorVoTemp.borny, targetDoorVoTemp.bornz);
                            if ((EntityMainRole.Instance.position - targetDoorPosTemp).magnitude <= 1f)
                            {
                            }
                            else
                                GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_FIND_POSITION, targetDoorPosTemp);
                        }
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_COMMIT_PASS_COPY://3
                    case (int)Proto_p_task_event.SRV_TASK_COMMIT_PASS_COPYLEVEL_ID://4
                    case (int)Proto_p_task_event.SRV_TASK_ENTER_COPY://17
                    case (int)Proto_p_task_event.SRV_TASK_COPY_KILL_SPECFIX_MONSTER://32
                    case (int)Proto_p_task_event.SRV_TASK_COPY_KILL_MONSTER://33
                        // The door comes from the target scene's config, with 101 used when the
                        // scene is unknown. Within 1 unit of the door, the window opens with that
                        // scene's protoid; otherwise the player is pathed to the door. The same
                        // scene is looked up again through TargetSceneId, so if the scene is
                        // unknown and the player stands at door 101, that lookup returns null
                        // again.
                        SceneVo sceneVo = DataEntry.sceneModel.GetSceneVo(taskVo.condList[0]);
                        doorId = 101;
                        if (sceneVo != null)
                        {
                            doorId = sceneVo.doorId;
                        }
                        targetDoorVoTemp = DoorManager.Instance.GetSceneCopyDoorById(doorId);
                        if (targetDoorVoTemp != null)
                        {
                            DataEntry.taskModel.TargetSceneId = taskVo.condList[0];
                            targetDoorPosTemp = new Vector3(targetDoorVoTemp.bornx, targetDoorVoTemp.borny, targetDoorVoTemp.bornz);
                            if ((EntityMainRole.Instance.position - targetDoorPosTemp).magnitude <= 1f)
                            {
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100121, DataEntry.sceneModel.GetSceneVo(DataEntry.taskModel.TargetSceneId).protoid);
                            }
                            else
                                GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_FIND_POSITION, targetDoorPosTemp);
                        }
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_HERO_STAR_UP://6
                    case (int)Proto_p_task_event.SRV_TASK_STARUP_ANY_HERO://57
                        // Opens the three windows in this order for both star-up events.
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10094);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10011);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_WEAR_EQUIP_TO_HERO://26
                        // This case, the rune case and the equip-level case send the same bag
                        // parameters. They differ only in the TabIndex given to window 100103,
                        // which is 2 here, 4 for runes and 1 for levelling.
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                        LuaEventParams.ShowBagEventParam showParams = new LuaEventParams.ShowBagEventParam();
                        showParams.ModuleId = null;
                        showParams.TabIndex = 1;
                        showParams.UnLockIndexList = null;
                        showParams.DropRoleEquip = true;
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10094);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10011, showParams);
                        LuaEventParams.EquiCultEventParam equiCultEventParam = new LuaEventParams.EquiCultEventParam();
                        equiCultEventParam.pos = -1;
                        equiCultEventParam.TabIndex = 2;
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100103, equiCultEventParam);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_UPGRADE_ANY_ROLE_EQUIP_RUNE://28
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                        LuaEventParams.ShowBagEventParam showParams1 = new LuaEventParams.ShowBagEventParam();
                        showParams1.ModuleId = null;
                        showParams1.TabIndex = 1;
                        showParams1.UnLockIndexList = null;
                        showParams1.DropRoleEquip = true;
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10094);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10011, showParams1);
                        LuaEventParams.EquiCultEventParam equiCultEventParam1 = new LuaEventParams.EquiCultEventParam();
                        equiCultEventParam1.pos = -1;
                        equiCultEventParam1.TabIndex = 4;
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100103, equiCultEventParam1);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_EQUIP_UPLEVEL://7
                    case (int)Proto_p_task_event.SRV_TASK_EQUIP_UPLEVEL_ANY_EQUIP://54
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                        LuaEventParams.ShowBagEventParam showParams2 = new LuaEventParams.ShowBagEventParam();
                        showParams2.ModuleId = null;
                        showParams2.TabIndex = 1;
                        showParams2.UnLockIndexList = null;
                        showParams2.DropRoleEquip = true;
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10094);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10011, showParams2);
                        LuaEventParams.EquiCultEventParam equiCultEventParam2 = new LuaEventParams.EquiCultEventParam();
                        equiCultEventParam2.pos = -1;
                        equiCultEventParam2.TabIndex = 1;
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100103, equiCultEventParam2);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_FRI_SHARE_RUNE_EQUIP://59
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10015);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_EQUIP_CHANGE://8
                        LuaEventParams.ShowBagEventParam showparam = new LuaEventParams.ShowBagEventParam();
                        // Unlike the other bag cases, this one passes a module id and sets
                        // DropRoleEquip to false.
                        showparam.ModuleId = 10008.ToString();
                        showparam.TabIndex = 1;
                        showparam.DropRoleEquip = false;
                        showparam.UnLockIndexList = null;
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10094);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10011, showparam);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_GET_AWARD:
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100111);
                        break;
                    //城战
                    case (int)Proto_p_task_event.SRV_TASK_GLORY_CITY_GET_LINEUP:
                    case (int)Proto_p_task_event.SRV_TASK_GLORY_CITY_TO_GET_CITY:
                    case (int)Proto_p_task_event.SRV_TASK_GLORY_CITY_ENTER_BATTLE:
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100134);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_CHANGELINEUP_PVP://11
                        // Team members get a refusal tip instead of the window; the same rule is
                        // applied for SRV_TASK_WIN_PVP below.
                        if (DataEntry.teamModel.IsHaveTeam() == true)
                        {
                            QuickTips.ShowRedQuickTips("您在队伍状态，不能进行单挑");
                        }
                        else
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100132);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_WIN_TEAM_PK://12
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100129);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_WIN_PVP://13
                        if (DataEntry.teamModel.IsHaveTeam() == true)
                        {
                            QuickTips.ShowRedQuickTips("您在队伍状态，不能进行单挑");
                        }
                        else
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100132);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_COMPLETE_GUILDPARTY://10
                    case (int)Proto_p_task_event.SRV_TASK_GUILD_PARTY_GET_TIP1:
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10055);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_PARTY_BENEDICTION://14
                    case (int)Proto_p_task_event.SRV_TASK_COMPLETE_GUILDPARTY_NORMAL://38
                    case (int)Proto_p_task_event.SRV_TASK_COMPLETE_GUILDPARTY_HARD://39
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100129);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_GUILD_SUBMIT_COLLECT_STONE:
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100106);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_GUILD_WEEK_ACTIVITY:
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100124);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_GUILD_WEEK_ACTIVITY_WEEK_WINNER:
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100101);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_GUILD_WEEK_ACTIVITY_INSERT_OIL:
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100105);
                        break;
                    case (int)Proto_p_task_event.SRV_TASK_JOIN_GUILD://31
                        // A GuildId of 0 sends the player to the guild NPC; a player already in a
                        // guild gets the guild window instead.
                        if (DataEntry.roleModel.GuildId == 0)
                        {
                            GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_FIND_NPC, (int)Proto_p_shop_id.e_npc_guild_id);
                        }
                        else
                        {
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10045);
                        }
                        break;
                    default:
                        // Only this fallback, and the non-GOING_ON branch below, record
                        // CurrentTrackingTask. Every other event case leaves it unchanged.
                        if (node != null)
                        {
                            DataEntry.taskModel.CurrentTrackingTask = taskVo.taskid;
                            GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_FIND_NPC, node.npcId);
                        }
                        break;
                }//end switch

            }
            else
            {
                // Accept and hand-in steps always go to the step's NPC; the early return above has
                // already handled a null node in these states.
                if (node != null)
                {
                    DataEntry.taskModel.CurrentTrackingTask = taskVo.taskid;
                    GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_FIND_NPC, node.npcId);
                }
            }//end ifgoing on
        }//end if null
    }
}
