/*
 * Loads the area-trigger table keyed by id and returns rows by that id. ParseConfig must run
 * before GetAreaTrigger, because the dictionary is unassigned until then.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using System;

// 触发点Vo
[Serializable]
public class AreaTriggerVo : IConfig<int>
{
	public int id;
    public int type;	// 触发类型 1.主角 2.己方 3.敌军
	public string name;
	public int prefabId;
	public string target;

	public int GetKey()
	{
		return id;
	}

    public string[] GetTargets()
    {
        // Splits on '|' without parsing, so "3|7" gives ["3", "7"]. An empty target gives one
        // empty string.
        return target.Split('|');
    }
}

public class AreaTriggerModel : BaseModel
{
    public enum TriggerType
    {
        Main = 1,
        Player = 2,
        Enemy = 3,
        Monster = 4,
        Index = 5,
        Group = 6
    }

    private Dictionary<int, AreaTriggerVo> m_DicAreaTrigger;

	#region 更新

	public void ParseConfig(string tableName, string errorTips)
	{
		m_DicAreaTrigger = TextReader.ReadConfigs<int, AreaTriggerVo>(tableName, errorTips);
	}

    public AreaTriggerVo GetAreaTrigger(int id)
    {
        return m_DicAreaTrigger.GetValue(id);
    }
	#endregion

}
