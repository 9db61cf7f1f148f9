/*
 * Reads model state rows and indexes them by model name, then by state. Lookups by name alone
 * return that model's inner dictionary; lookups by name and state return one row. Either lookup
 * returns null when a key is absent.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
using System.IO;

public class StateModel : BaseModel
{
    private Dictionary<string, Dictionary<int, ModelStateVo>> m_voDic;
    public void ParseConfig(string tableName, string errorTips)
    {
        List<ModelStateVo> voList = TextReader.ReadConfigList<ModelStateVo>(tableName, errorTips);
        // The field names "model" and "state" must match the ModelStateVo fields.
        m_voDic = GameTools.List2Dictionary<string, int, ModelStateVo>(voList, "model", "state");
    }

    public Dictionary<int, ModelStateVo> GetConfig(string key)
    {
        Dictionary<int, ModelStateVo> vo = null;
        // Dictionary.TryGetValue throws ArgumentNullException for a null key.
        m_voDic.TryGetValue(key, out vo);
        return vo;
    }

    /// <summary>
    /// Reuses the single-key overload, so a missing model or state both give null.
    /// </summary>
    public ModelStateVo GetConfig(string key1, int key2)
    {
        ModelStateVo vo = null;
        Dictionary<int, ModelStateVo> dic1 = GetConfig(key1);
        if (dic1 != null)
        {
            dic1.TryGetValue(key2, out vo);
        }

        return vo;
    }
}

[System.Serializable]
public class ModelStateVo
{
	public string model;
	public int state;
	public float duration;
}
