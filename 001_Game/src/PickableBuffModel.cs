/*
 * Loads the pickable buff config, expands each row's '|'-separated buffId string into integer ids,
 * marks the model initialised, and answers lookups by config id.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// 拾取型Buff的数据模型
/// </summary>
public class PickableBuffModel : BaseModel
{
    /// <summary>
    /// 存储配置文件的字典
    /// </summary>
    private Dictionary<int, PickableBuffVo> m_confDict;

    /// <summary>
    /// 解析静态配置表
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="errorTips"></param>
    public void ParseConfig(string tableName, string errorTips)
    {
        m_confDict = TextReader.ReadConfigs<int, PickableBuffVo>(tableName, errorTips);

        foreach (var kvp in m_confDict)
        {
            // Overwrites any earlier buffIds, so the list holds only the ids parsed on this call.
            kvp.Value.buffIds = new List<int>();
            // For example, "101|205" gives the ids 101 and 205. An empty or non-numeric piece
            // makes int.Parse throw, which stops ParseConfig.
            var buf = kvp.Value.buffId.Split('|');

            for (int i = 0; i < buf.Length; i++)
            {
                kvp.Value.buffIds.Add(int.Parse(buf[i]));
            }
        }
        // Set only after every row has been expanded.
        isInitData = true;
    }

    /// <summary>
    /// 通过配置Id查询对应的拾取型buff的配置 
    /// </summary>
    /// <param name="protoId">配置Id</param>
    /// <returns>该配置Id对应的拾取型buff配置</returns>
    public PickableBuffVo GetPickableBuffVoByProtoId(int protoId)
    {
        PickableBuffVo buf;
        // Returns null when the id is absent.
        m_confDict.TryGetValue(protoId, out buf);
        return buf;
    }

}
