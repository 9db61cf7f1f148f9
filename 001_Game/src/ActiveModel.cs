/*
 * Keeps the activity configuration table, keyed by actId, along with the server's current activity
 * list. ParseConfig fills the table. The constructor registers onRetActive for the activity-info
 * response. That handler looks up each server entry's config and sorts the entries into three
 * lists by actType, so ParseConfig has to run before a response arrives. Once the lists are
 * rebuilt, the handler notifies Lua.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Engine;

[System.Serializable]
public class ActiveVo : IConfig<int>
{
	public int actId;
	public int systemId;
	public string actName;
	public int actIcon;
    public int actType;  //活动类型
    public string actTime;  //开始时间
    public string continueTime; //展示持续时间
	public int actLv;
	public int joinNum;
	public int resetTime;
	public string actReward;
	public int rewardType;
	public int actPlace;

	public int GetKey()
	{
		return actId;
	}
}

public class ActiveModel : BaseModel
{
	#region 变量
    Dictionary<int, ActiveVo> m_DicActive;

    public List<Proto_p_act_info> activeList;
    public List<Proto_p_act_info> activeNormalList;
    public List<Proto_p_act_info> activeTimeList;
    public List<Proto_p_act_info> activeFestivalList;
	#endregion

    public ActiveModel() {
        m_DicActive = new Dictionary<int, ActiveVo>();
        activeList = new List<Proto_p_act_info>();
        activeNormalList = new List<Proto_p_act_info>();
        activeTimeList = new List<Proto_p_act_info>();
        activeFestivalList = new List<Proto_p_act_info>();

        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Act_RspInfo, onRetActive);
    }

	public void ParseConfig(string tableName, string errorTips)
	{
		// Replaces the empty dictionary made by the constructor with the whole parsed table.
		m_DicActive = TextReader.ReadConfigs<int, ActiveVo>(tableName, errorTips);
	}
    /// <summary>
    /// 获取活动配置
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
	public ActiveVo getActieVo(int id) {
		// An unknown id gives null rather than an exception.
		if (m_DicActive.ContainsKey (id)) return m_DicActive [id];
		else return null;
	}

    /// <summary>
    /// Scans every config row, so the cost grows with table size. The result follows the
    /// dictionary's enumeration order, and it is an empty list when no row has the given type.
    /// </summary>
    public List<ActiveVo> getActiveListByType(int type) {
        List<ActiveVo> list = new List<ActiveVo>();
        foreach (var item in m_DicActive)
        {
            if (item.Value.actType == type) list.Add(item.Value);
        }
        return list;

    }

    public void onRetActive(ProtoBase protoData) {
        Proto_S2C_Act_RspInfo data = protoData as Proto_S2C_Act_RspInfo;

        // activeList becomes the response's own list object, while the three split lists are
        // emptied and refilled. Entries whose actType is not 1, 2 or 3 stay only in activeList.
        activeList = data.act_list;
        activeNormalList.Clear();
        activeTimeList.Clear();
        activeFestivalList.Clear();
        for (int i = 0; i < activeList.Count; i++)
        {
            if (getActieVo(activeList[i].actid).actType == 1)
                activeNormalList.Add(activeList[i]);
            else if (getActieVo(activeList[i].actid).actType == 2)
                activeTimeList.Add(activeList[i]);
            else if (getActieVo(activeList[i].actid).actType == 3)
                activeFestivalList.Add(activeList[i]);
        }

        // Dispatched only after all three split lists have been rebuilt, so Lua reads a consistent
        // set.
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ACTIVE_INFO);
    }
}
