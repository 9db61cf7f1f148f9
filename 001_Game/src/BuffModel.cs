/*
 * Looks up buff config rows in the dictionary that DataManager already holds. ParseConfig ignores
 * its table name and error text.
 */
using System.Collections.Generic;

using Engine;
using Engine.Utility;
using UnityEngine;

public class BuffModel : BaseModel
{
    private Dictionary<int, BuffVo> m_buffDic;
    public BuffModel()
    {
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        m_buffDic = Singleton<DataManager>.Instance.GetConfigVoDic<BuffVo>();
    }

    /// <summary>
    /// GetConfig   限制了 disable buff使用. 这儿会返回null
    /// </summary>
    public BuffVo GetConfig(int buffId)
    {
        BuffVo value = null;
        m_buffDic.TryGetValue(buffId, out value);
        // An unknown id logs a warning and returns null, so callers must check the result.
        if (value == null)
        {
            Logger.LogWarn("========== buff not exist : " + buffId);
        }
        return value;
    }
}
