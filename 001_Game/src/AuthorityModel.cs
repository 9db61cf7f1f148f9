/*
 * Loads the authority table into a dictionary with ParseConfig, which must run first, and returns
 * rows from it by key.
 */
using System.Collections.Generic;

using Engine.Utility;

public class AuthorityModel : BaseModel
{
    private Dictionary<int, AuthorityVo> m_AuthDict;

    public void ParseConfig(string tableName, string errorTips)
    {
        m_AuthDict = TextReader.ReadConfigs<int, AuthorityVo>(tableName, errorTips);
    }

    public AuthorityVo GetAuthorityVo(int id)
    {
        return m_AuthDict.GetValue(id);
    }
}
