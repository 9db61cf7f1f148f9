/*
 * Loads the function table into a dictionary keyed by function id and answers lookups on it.
 * Lookups go by id, by module, or by icon position, sorted for the main view, and one check tests
 * whether a function is unlocked at the current role level. ParseConfig must run before any
 * lookup, since the dictionary is assigned only there.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Utility;

public class FuncModel : BaseModel
{

    private Dictionary<int, FuncVo> m_dictFuncList;

    // constructor
    public FuncModel() {

    }
    // methods
    public void ParseConfig( string tableName, string errorTips )
    {
        m_dictFuncList = TextReader.ReadConfigs<int, FuncVo>( tableName, errorTips );
    }

    public FuncVo GetFuncVoByFuncId(int funcId)
    {
        if (m_dictFuncList.ContainsKey(funcId))
            return m_dictFuncList[funcId];
        else
            return null;
    }
    /// <summary>
    /// Returns the first entry whose moduleId matches, in dictionary enumeration order, or null.
    /// </summary>
    public FuncVo GetFuncVoByModule(int moduleId)
    {
        foreach (KeyValuePair<int,FuncVo> item in m_dictFuncList)
        {
            if (item.Value.moduleId.Equals(moduleId))
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Falls back to an empty string when the id is unknown or its systemInfo is null or empty.
    /// </summary>
    public string GetModuleIntroduction(int funcId)
    {
        FuncVo func = GetFuncVoByFuncId(funcId);
        string str = "";
        if (func != null && !string.IsNullOrEmpty(func.systemInfo))
        {
            str = func.systemInfo;
        }
        return str;
    }

    public List<FuncVo> GetFuncVoByFuncPos(FUNC_POS pos)
    {
        List<FuncVo> result = new List<FuncVo>();
        foreach (KeyValuePair<int, FuncVo> it in m_dictFuncList)
        {
            if (it.Value.iconPos == (int)pos)
            {
                result.Add(it.Value);
            }
        }

        // Sorts ascending by sort. List.Sort is not stable, so entries sharing a sort value may
        // come out in any order.
        result.Sort(MianViewFuncVoSortingFunc);

        // SECNAV positions get the same entries in descending sort order.
        if(pos == FUNC_POS.SECNAV)
            result.Reverse();

        return result;
    }

    public bool IsFuncActive(int funcId)
    {
        FuncVo func = GetFuncVoByFuncId(funcId);

        if (null == func)
            return false;

        int activeType = func.activeType;

        // Only activeType 1 is handled: the function is active once the role level reaches
        // activeParam. For example, activeParam 20 gives true at Lv 20 or more; any other type
        // gives false.
        switch (activeType)
        {
            case 1:
                {
                    return func.activeParam <= DataEntry.roleModel.Lv;
                }
        }
        return false;
    }

    private int MianViewFuncVoSortingFunc(FuncVo x, FuncVo y)
    {
        if (x.sort > y.sort)
            return 1;
        else if (x.sort < y.sort)
            return -1;
        return 0;
    }
}



/// <summary>
/// Config row keyed by funcId through GetKey. iconPos is compared with FUNC_POS values, and sort
/// orders the main-view lists.
/// </summary>
[System.Serializable]
public class FuncVo : IConfig<int>
{
    public int funcId;
    public int moduleId;
    public string moduleName;
    public int activeType;
    public int activeParam;
    public int lockType;
    public string lockInfo;
    public string systemInfo;
    public int iconPos;
    public int sort;
    
    public int GetKey()
    {
        return funcId;
    }
}
