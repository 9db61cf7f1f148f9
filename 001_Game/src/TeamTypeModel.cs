/*
 * Loads team type config rows into a dictionary keyed by typeId and serves them by id or as a
 * list. TeamTypeVo is the row type, and its GetKey supplies that key.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamTypeModel : BaseModel
{
    private Dictionary<int,TeamTypeVo> m_teamTypeDic;

	public TeamTypeModel()
	{
        
	}

    public void ParseConfig(string tableName, string errorTips) 
    {
        // This must run before either getter, because the dictionary stays null until now. It also
        // sets isInitData to true.
        m_teamTypeDic = TextReader.ReadConfigs<int, TeamTypeVo>(tableName, errorTips);
        isInitData = true;
    }

    /// <summary>
    /// 获取对应的vo
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public TeamTypeVo GetTeamTypeVo(int typeId) 
    {
        // Returns null for an unknown typeId.
        if (m_teamTypeDic.ContainsKey(typeId))
        {
            return m_teamTypeDic[typeId];
        }
        return null;
    }


    public List<TeamTypeVo> GetTeamTypeList() 
    {
        // A new list is built on each call, in the dictionary's enumeration order.
        List<TeamTypeVo> kList = new List<TeamTypeVo>();
        foreach (KeyValuePair<int, TeamTypeVo> kPair in m_teamTypeDic)
        {
            kList.Add(kPair.Value);
        }


        return kList;
    }
}

public class TeamTypeVo : IConfig<int> 
{
    public int typeId;

    public string scene;

    public string typeName;

    #region interface realization 接口

    public int GetKey()
    {
        return typeId;
    }

    #endregion
}
