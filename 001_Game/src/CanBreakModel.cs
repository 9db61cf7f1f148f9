/*
 * Loads CanBreakVo rows from a named table into an int-keyed dictionary and looks rows up by id.
 */
using UnityEngine;
using System.Collections.Generic;
   
public class CanBreakModel : BaseModel
{
    private Dictionary<int, CanBreakVo> m_CanBreakDict;
    public void ParseConfig(string tableName, string errorTips)
    {
        m_CanBreakDict = TextReader.ReadConfigs<int, CanBreakVo>(tableName, errorTips);
    }

    public CanBreakVo GetCanBreakVo(int id)
    {
        return m_CanBreakDict.GetValue(id);
    }
}
