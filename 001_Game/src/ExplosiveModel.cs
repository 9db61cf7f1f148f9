/*
 * Loads explosive configs keyed by protoId and marks the model initialised. Lookups use
 * TryGetValue, so a missing id logs an error and returns null instead of throwing.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
public class ExplosiveModel : BaseModel
{
    private Dictionary<int, ExplosiveVo> m_confDict;

    public ExplosiveModel() : base()
    {
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        m_confDict = TextReader.ReadConfigs<int,ExplosiveVo>(tableName, errorTips);
        isInitData = true;
    }

    public ExplosiveVo GetExplosiveVoByProtoId(int protoId)
    {
        ExplosiveVo vo;
        m_confDict.TryGetValue(protoId, out vo);
        if (vo == null)
        {
            UnityEngine.Debug.LogError(string.Format("爆炸物{0}配置不存在！！！！", protoId));
        }
        return vo;
    }
}
