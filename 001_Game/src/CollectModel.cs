/*
 * Loads CollectVo rows from a named table into an int-keyed dictionary and returns one by proto
 * id.
 */
using Engine;
using UnityEngine;
using System.Collections.Generic;

public class CollectModel : BaseModel
{
    private Dictionary<int, CollectVo> m_collectDic;
    public CollectModel()
    {
        
    }
    public void ParseConfig(string tableName, string errorTips)
    {
        m_collectDic = TextReader.ReadConfigs<int, CollectVo>(tableName, errorTips);
    }

	public CollectVo GetCollectVo(int protoId)
	{
		// The indexer throws KeyNotFoundException for an unknown id rather than returning null.
		return m_collectDic[protoId];
	}
}
