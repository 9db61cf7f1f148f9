/*
 * Tracks chapter and scene progress. Server responses fill the reached-scene list (m_stageList),
 * claimed chapter chests, challenge counts and trial status. ParseConfig builds a two-level
 * chapter table, by chapterType and then chapterId, with each chapter's scene ids parsed into a
 * list. Queries combine this state with scene configs, task completion and the role level to
 * decide which scenes are open, the current chapter, star totals and the next scene. A progress
 * update replaces the matching entry or appends at the end, which is the entry GetCurSceneId
 * reads. Each handler ends by dispatching to Lua.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using System.Linq;

// 章节
[System.Serializable]
public class StageVo : IConfig<int> {
	public int chapterType;					// 章节类型
	public int chapterId;					// 章节编号：1 2 3 4
	public string scene;
	public List<int> sceneList;             //场景玩法列表
	public string chapterName;				//章节名称
	public int lv;							// 等級
	public string info;						// 参考类型ID
	public int GetKey() {
		return chapterId;
	}
}



public class StageModel : BaseModel {
    #region 字段变量
    // 服务器消息
    public List<Proto_p_progress_info> m_stageList;
    public List<Proto_p_chapter_info> m_baoxiangList;
    public List<Proto_p_challenge_info> m_challengeList;

    public List<Proto_p_chapter_info> m_actStatus;		// 英雄试炼状态
    public Proto_p_progress_info m_stageUpdateInfo;

    /// <summary>
    /// The outer key is chapterType and the inner key is chapterId; GetStageVo and most queries
    /// index both levels directly.
    /// </summary>
    private Dictionary<int, Dictionary<int, StageVo>> m_stageDic;  //章节列表类型>章节编号>章节信息
    private SceneModel m_SceneModel;
    private TaskModel m_TaskModel;

    /// <summary>
    /// Scratch storage that GetChapterStar clears and rebuilds on every call.
    /// </summary>
    private Dictionary<int, int> m_chapterStarNum;  //存储当前章节的星数

    private List<int> m_storySceneList;  //剧情地图列表
    private List<int> m_eliteSceneList;  //副本地图列表
    private List<int> m_hideSceneList;   //隐藏地图列表
    #endregion
    public StageModel() {
        m_SceneModel = DataEntry.sceneModel;
        m_TaskModel = DataEntry.taskModel;
        m_chapterStarNum = new Dictionary<int, int>();
        m_stageList = new List<Proto_p_progress_info>();
        m_baoxiangList = new List<Proto_p_chapter_info>();
        m_actStatus = new List<Proto_p_chapter_info>();
        m_challengeList = new List<Proto_p_challenge_info>();
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Progress_Progress_resp, OnStageProgressInfo);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Progress_Progress_update, OnStageProgressUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Progress_RspChapterReward, onGetBaoxiang);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Progress_RspActStatus, onActStatus);
    }

    // +++++++ 数据解析 +++++++

    void OnStageProgressInfo(ProtoBase protoData) {
        // The list is cleared and then swapped for the response's own list, along with the chest
        // and challenge lists.
        m_stageList.Clear();
        Proto_S2C_Progress_Progress_resp data = protoData as Proto_S2C_Progress_Progress_resp;
        m_stageList = data.plist;
        m_baoxiangList = data.clist;
		m_challengeList = data.challenge_list;

        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_CHALLENGE_TIME);
    }

    void OnStageProgressUpdate(ProtoBase protoData) {
        Proto_S2C_Progress_Progress_update data = protoData as Proto_S2C_Progress_Progress_update;
        m_stageUpdateInfo = data.pinfo;

        bool isSceneOpen = false;
        // Every entry with the same sceneId is overwritten with the update. The update is appended
        // only when no entry matched.
        for (int i = 0; i < m_stageList.Count; i++) {
            if (m_stageList[i].sceneId == m_stageUpdateInfo.sceneId) {
                isSceneOpen = true;
                m_stageList[i] = m_stageUpdateInfo;
            }
        }

        if (!isSceneOpen) {
            m_stageList.Add(m_stageUpdateInfo);
        }

        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_STAGE_UPDATE_INFO);
    }
    // -------解析

	// +++++++ 更新 +++++++

	public void ParseConfig(string tableName, string errorTips)
	{
		List<StageVo> listStage = TextReader.ReadConfigList<StageVo>(tableName, errorTips);
        // Groups the rows by their chapterType and chapterId fields into the two-level table.
        m_stageDic = GameTools.List2Dictionary<int, int, StageVo>(listStage, "chapterType", "chapterId");

        // 场景字符串拆分
        foreach (int keyType in m_stageDic.Keys) {
            foreach (int keyId in m_stageDic[keyType].Keys) {
                // The out argument writes straight into each StageVo's sceneList field, so every
                // chapter gets a list even when its scene string is null.
                ParseSceneList(m_stageDic[keyType][keyId].scene, out m_stageDic[keyType][keyId].sceneList);
            }
        }
	}

    /// <summary>
    /// A null string gives an empty list. "101,102" gives [101, 102]. int.Parse throws on any piece
    /// that is not a number, including an empty piece.
    /// </summary>
    private void ParseSceneList(string scene, out List<int> sceneList) {
        sceneList = new List<int>();
        if (scene == null) {
            return;
        }

        string[] tmpList = scene.Split(',');
        for (int i = 0; i < tmpList.Length; i++) {
            sceneList.Add(int.Parse(tmpList[i]));
        }
    }

    /// <summary>
    /// 是否开启场景
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public bool IsSceneOpen(int sceneId) {
        // 1. 前置任务
        SceneVo preTaskVo = IsHavePreTaskId(sceneId);
        // Without a pre-task this check passes; with one, the task must be done.
        bool isTaskOpen = false;
        if (preTaskVo != null) {
            isTaskOpen = IsTaskCompleteOrAccept(preTaskVo.taskid);
        } else {
            isTaskOpen = true;
        }
        //2. 前置场景
        preTaskVo = IsHavePreSceneId(sceneId);
        bool isSceneOpen = false;
        if (preTaskVo != null) {
            // Counts how many prerequisite scenes appear among the reached scenes. For example,
            // prerequisites [1001, 1002] both present give 2 == 2, so the check passes.
            int completeCount = 0;
            for (int i=0;i < preTaskVo.presceneList.Count; i++) {
                for (int j=0;j<m_stageList.Count;j++) {
                    if (preTaskVo.presceneList[i] == m_stageList[j].sceneId) {
                        completeCount++;
                    }
                }
            }
            if (completeCount == preTaskVo.presceneList.Count) {
                isSceneOpen = true;
            }
        } else {
            isSceneOpen = true;
        }

        // 3. 等级
        bool isLvEnough = false;
        SceneVo sceneVo = DataEntry.sceneModel.GetSceneVo(sceneId);
        // The role level must be at least the scene's enterlv.
        if (DataEntry.roleModel.Lv >= sceneVo.enterlv) {
            isLvEnough = true;
        } else {
            isLvEnough = false;
        }
        // A scene is open only when the task, prerequisite-scene and level checks all pass.
        if (isTaskOpen && isSceneOpen != false && isLvEnough) {
            return true;
        } else {
            return false;
        }

    }

    public int GetTargetSceneIndex(int chapterType, int chapterId, int targetSceneId) {
        // Gives -1 when the scene is not in that chapter. The indexers throw when the chapter type
        // or id is missing.
        return m_stageDic[chapterType][chapterId].sceneList.IndexOf(targetSceneId);
    }

    public SceneVo IsHavePreSceneId(int sceneId) {
        SceneVo sceneVo = m_SceneModel.GetSceneVo(sceneId);
        // A prerequisite list whose first entry is 0 counts as having no prerequisite scene.
        if (sceneVo.presceneList.Count > 0 && sceneVo.presceneList[0] != 0) {
            return sceneVo;
        }

        return null;
    }

    public SceneVo IsHavePreTaskId(int sceneId) {
        SceneVo sceneVo = m_SceneModel.GetSceneVo(sceneId);
        // A taskid of 0 means the scene has no pre-task.
        if (sceneVo.taskid != 0) {
            return sceneVo;
        }

        return null;
    }

    public SceneVo IsHaveNoCondition(int sceneId) {
        SceneVo sceneVo = m_SceneModel.GetSceneVo(sceneId);
        // Matches only when there is no task and presceneList is exactly [0].
        if (sceneVo.taskid == 0 && sceneVo.presceneList.Count == 1 &&
            sceneVo.presceneList[0] == 0) {
            return sceneVo;
        }

        return null;
    }

    public bool IsTaskCompleteOrAccept(int taskId) {
        // Returns TaskModel.TaskIsDone's answer unchanged.
        if (m_TaskModel.TaskIsDone(taskId)) {
            return true;
        } else {
            return false;
        }
    }

    public StageVo GetStageVo(int chapterType, int chapterId) {
        // Throws when either key is missing, unlike GetSceneListByType's chapterId check.
        return m_stageDic[chapterType][chapterId];
    }


    /// <summary>
    /// 根据场景获取章节ID：0～3
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public int GetChapterId(int sceneId) {
        SceneVo sceneVo = m_SceneModel.GetSceneVo(sceneId);
        return sceneVo.chapterId;
    }


    public int GetCurChapterId(int chapterType) {
        // Returns the highest chapterId among open scenes across every chapter of this type, or 0
        // when none is open. It runs IsSceneOpen for each scene.
        int chapterId = 0;
        foreach (KeyValuePair<int, StageVo> kvp in m_stageDic[chapterType]) {
            for (int j=0;j<kvp.Value.sceneList.Count;j++) {
                if (IsSceneOpen(kvp.Value.sceneList[j])) {
                    if (chapterId < DataEntry.sceneModel.GetSceneVo(kvp.Value.sceneList[j]).chapterId) {
                        chapterId = DataEntry.sceneModel.GetSceneVo(kvp.Value.sceneList[j]).chapterId;
                    }
                }
            }
        }
        return chapterId;
    }

    /// <summary>
    /// 获取章节星数(单章中)
    /// </summary>
    public int GetChapterStar(int chapterId, int chapterType) {
        // The key is the scene's chapterId digits followed by its stype digits. For example,
        // chapter 3 with stype 11 gives "311", which is 311. The stars of all reached scenes
        // sharing a key are summed.
        m_chapterStarNum.Clear();

        for (int i = 0; i < m_stageList.Count; i++) {
            string temp = m_SceneModel.GetSceneVo(m_stageList[i].sceneId).chapterId.ToString() + m_SceneModel.GetSceneVo(m_stageList[i].sceneId).stype.ToString();
            int tmpChapterId = int.Parse(temp);
            if (!m_chapterStarNum.Keys.Contains(tmpChapterId)) {
                m_chapterStarNum.Add(tmpChapterId, m_stageList[i].star);
            } else {
                m_chapterStarNum[tmpChapterId] += m_stageList[i].star;
            }
        }
        // The lookup builds the same concatenation from the arguments, so chapterType is compared
        // with the scene stype. It returns 0 when nothing matches.
        if (m_chapterStarNum.ContainsKey(int.Parse(chapterId.ToString() + chapterType.ToString()))) {
           
            return m_chapterStarNum[int.Parse(chapterId.ToString() + chapterType.ToString())];
        } else {
            return 0;
        }
    }


    /// <summary>
    /// 获取当前章节场景ID
    /// </summary>
    /// <returns></returns>
    public int GetCurSceneId() {
        // Gives 0 when there is no progress yet; otherwise it gives the last entry, where updates
        // are appended.
        if (m_stageList.Count <= 0) {
            return 0;
        }
        return m_stageList[m_stageList.Count - 1].sceneId;
    }

    public List<int> GetSceneListByType(int chapterType, int chapterId) {
        List<int> sceneIdList = new List<int>();
        // A missing chapterId logs an error and gives null, so callers must check for it. A
        // missing chapterType throws instead. The result is a new list, separate from the config
        // list.
        if (m_stageDic[chapterType].ContainsKey(chapterId)) {
            for (int i = 0; i < m_stageDic[chapterType][chapterId].sceneList.Count; i++) {
                sceneIdList.Add(m_stageDic[chapterType][chapterId].sceneList[i]);
            }
            return sceneIdList;
        } else {
            Logger.LogError("章节ID不存在!!!");
            return null;
        }
    }

    public int GetChapterCount(int chapterType) {
        return m_stageDic[chapterType].Count;
    }

	/// <summary>
	/// Gives the index of the first entry with that sceneId, or -1.
	/// </summary>
	public int isInPassSceneList(int sceneId) {// 是否场景已通关，如果是返回在通关列表中的索引
		for (int i = 0; i < m_stageList.Count; i++) {
			if (m_stageList[i].sceneId == sceneId) {
				return i;
			}
		}
		return -1;
	}

	// 获取下一个场景
	public int GetNextTargetScene(int chapterType, int chapterId) {
        int targetSceneId = -1;

        int min = -1, max = -1;
        // The bounds are exclusive, so elite scene ids run 1010–1999 and hidden ids run 2000–3999.
        // For any other chapterType both bounds stay -1, no id passes, and the method gives -1.
        if (chapterType == 11) {
            //精英副本
            min = 1009;
            max = 2000;
        } else if(chapterType == 20){
            //隐藏地图
            min = 1999;
            max = 4000;
        }

		for (int i = 0; i < m_stageList.Count; i++) {
            SceneVo vo = DataEntry.sceneModel.GetSceneVo(m_stageList[i].sceneId);
            // Keeps the highest reached scene id with matching stype and chapterId inside the
            // range.
            if (vo.stype==chapterType && targetSceneId < m_stageList[i].sceneId && m_stageList[i].sceneId > min && m_stageList[i].sceneId < max && chapterId == vo.chapterId) {
                targetSceneId = m_stageList[i].sceneId;		// 获取已开启场景的最大值
			}
		}

        //下一个场景满足条件则取下一个场景
        SceneVo nextVo = DataEntry.sceneModel.GetSceneVo(targetSceneId + 1);
        // Moves on to the next id only if that scene exists, has the same type and chapter, is in
        // range and the level allows it. For example, if 1012 is reached and 1013 qualifies, it
        // gives 1013. With nothing reached, the candidate 0 fails the range test.
        if (nextVo != null && nextVo.stype == chapterType && targetSceneId + 1 > min && targetSceneId + 1 < max && chapterId == nextVo.chapterId && DataEntry.roleModel.Lv >= nextVo.enterlv) {
            targetSceneId++;
        }
		return targetSceneId;
	}

    //获取剧情副本的最后场景
    public int GetLastSceneId(int chapterType) {
        int targetSceneId = -1;

        for (int i = 0; i < m_stageList.Count; i++) {
            SceneVo vo = DataEntry.sceneModel.GetSceneVo(m_stageList[i].sceneId);
            // This bound is inclusive, 1000–1800, and the chapter is not checked.
            if (vo.stype == chapterType && targetSceneId < m_stageList[i].sceneId && (m_stageList[i].sceneId >= 1000 && m_stageList[i].sceneId <= 1800)) {
                targetSceneId = m_stageList[i].sceneId;        // 获取已开启场景的最大值
			}
		}

		return targetSceneId;
	}

    /// <summary>
    /// 获取章节编号列表
    /// </summary>
    /// <param name="chapterType"></param>
    /// <returns></returns>
    public List<int> GetCapterList(int chapterType) {
        // Both list builders walk the same unchanged dictionary, so index i in the id list and in
        // the level list refers to the same chapter.
        List<int> chapterIdList = new List<int>();
        var storyList = m_stageDic[chapterType];
        foreach (var item in storyList) {
            chapterIdList.Add(item.Value.chapterId);
        }
        return chapterIdList;
    }

    /// <summary>
    /// 获取章节等级列表
    /// </summary>
    /// <param name="chapterType"></param>
    /// <returns></returns>
    public List<int> GetCapterLvList(int chapterType) {
        List<int> chapterLvList = new List<int>();

        var storyList = m_stageDic[chapterType];
        foreach (var item in storyList) {
            chapterLvList.Add(item.Value.lv);
        }
        return chapterLvList;
    }

    public bool IsGetBaoxiang(int chapterId, int chapterType) {
        // A chapter's chest counts as claimed when its id and type pair appears in the server's
        // chest list.
        for (int i = 0; i < m_baoxiangList.Count; i++) {
			if (m_baoxiangList [i].chapter_id == chapterId && m_baoxiangList [i].chapter_type == chapterType)
				return true;
        }

        return false;
    }

    public void onGetBaoxiang(ProtoBase protoData) {
        Proto_S2C_Progress_RspChapterReward data = protoData as Proto_S2C_Progress_RspChapterReward;
        // Replaces the whole chest list with the response's list and forwards the result code to
        // Lua.
        m_baoxiangList = data.clist;
		GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAOXIANG, data.result);
    }

	//挑战次数
	public int hasChangedTime(int sceneId) {
		// Uses the first challenge entry whose type equals the scene's challenge_type and gives
		// count minus buy_count; for example, 5 and 2 give 3. It gives 0 when no entry matches.
		SceneVo curVo = DataEntry.sceneModel.GetSceneVo(sceneId);
		for (int i = 0; i < m_challengeList.Count; i++) {
			if (curVo.challenge_type == m_challengeList [i].type)
				return m_challengeList [i].count - m_challengeList [i].buy_count;
		}
		return 0;
	}

	public void onActStatus(ProtoBase protoData) {
		m_actStatus.Clear ();
		Proto_S2C_Progress_RspActStatus data = protoData as Proto_S2C_Progress_RspActStatus;
		// The response's list replaces the cleared one and is also passed whole to Lua.
		m_actStatus = data.clist;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ACTSHILIAN, data);
    }

	// 活动是否开启
	public bool isAct(int chapterType, int chapterId) {
		// Gives false when the chapter pair appears in the status list and true otherwise,
		// including when the list is empty.
		for (int i = 0; i < m_actStatus.Count; i++) {
			if (m_actStatus [i].chapter_type == chapterType && m_actStatus [i].chapter_id == chapterId)
				return false;
		}
		return true;
	}

    //3个时空乱流场景列表
    public List<int> getCLsceneId(int i) {
        List<int> sceneIdList = new List<int>();
        // Group i, counted from 1, takes three consecutive scenes from chapter type 20, id 1. For
        // example, i = 2 reads indices 3, 4 and 5. An i below 1, or a group past the list's end,
        // throws.
        StageVo chapterType4 = m_stageDic[20][1];

        //获取第几场景（19，20，21）
        sceneIdList.Add(chapterType4.sceneList[(i - 1) * 3]);
        sceneIdList.Add(chapterType4.sceneList[(i - 1) * 3 + 1]);
        sceneIdList.Add(chapterType4.sceneList[(i - 1) * 3 + 2]);

        return sceneIdList;
    }
}
