/*
 * Loads the stamina recovery table keyed by recovVit and exposes the recovTime of the row whose
 * key is 1.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Engine;

public class VigourRecovModel : BaseModel
{
    /// <summary>
    /// 体力配置表
    /// </summary>
    Dictionary<int, VigourRecovVo> m_DicVigour;
    public VigourRecovModel()
    {
        m_DicVigour = new Dictionary<int, VigourRecovVo>();
    }

    /// <summary>
    /// 解析配置文件
    /// </summary>
    /// <param name="tableName">配置文件名</param>
    public void ParseConfig(string tableName, string errorTips)
    {
        // Replaces the table built in the constructor.
        m_DicVigour = TextReader.ReadConfigs<int, VigourRecovVo>(tableName, errorTips);
    }

    public int getRecovTime()
    {
        // Throws KeyNotFoundException if the table has no row with recovVit 1.
        return m_DicVigour[1].recovTime;
    }
}

[Serializable]
public class VigourRecovVo : IConfig<int>
{
    /// <summary>
    /// Serves as the dictionary key through GetKey.
    /// </summary>
    public int recovVit;
    public int recovTime;
    public int GetKey()
    {
        return recovVit;
    }
}
