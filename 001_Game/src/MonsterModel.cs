/*
 * Holds the monster config table, which ParseConfig takes from DataManager, and looks up rows by
 * monster id.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;

public class MonsterModel : BaseModel
{
	private Dictionary<int, MonsterVo> m_monsterDic;
	public void ParseConfig(string tableName, string errorTips)
	{
		m_monsterDic = DataManager.Instance.GetConfigVoDic< MonsterVo >();
	}


    public MonsterVo GetMonsterVo(int monsterId)
    {
        // m_monsterDic is set only by ParseConfig, so that must run before any lookup.
        MonsterVo vo = m_monsterDic.GetValue(monsterId);
        return vo;
    }
}
