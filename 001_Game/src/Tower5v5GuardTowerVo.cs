/// <summary>
/// Config row for a guard tower, keyed by protoId, holding base stats and their growth factors.
/// GetAIParamList parses aiparams through BTTool.Instance.StrToList on its first call and returns
/// the cached array after that. If that parse returns null, it is repeated on the next call.
/// </summary>
public class Tower5v5GuardTowerVo : IConfig<int>
{
    public int protoId;
    public int prefabId;
    public int iconId;
    public int type;
    public string name;
    public int ai;
    public string aiparams;
    public float maxhp;
    public float att;
    public float def;
    public float maxhpFactor;
    public float attFactor;
    public float defFactor;


    private object[] m_aiparamList = null;
    #region interface realization 接口

    public int GetKey()
    {
        return protoId;
    }

    public object[] GetAIParamList()
    {
        if(null == m_aiparamList)
        {
            m_aiparamList = BTTool.Instance.StrToList(aiparams);
        }

        return m_aiparamList;
    }

    #endregion
}
