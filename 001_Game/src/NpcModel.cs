/*
 * Holds the NPC and NPC-function config tables and builds per-NPC function menus from them.
 * ParseConfig and ParseNpcFunConfig load the two tables. ParsingFuncConfig then reads an NPC's
 * comma-separated funcId, looks each id up in the function table and fills three parallel lists of
 * ids, names and levels. The getters hand back those same list instances, so their contents change
 * on the next ParsingFuncConfig call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Engine;
using Game;

public class NpcModel : BaseModel
{
    //用于解析
    private Dictionary<int, NpcFunVo> m_NpcConfDict;
    private Dictionary<int, NpcVo> m_npcConfDic;

    /// <summary>
    /// Parallel lists: index i of the id, name and level lists describes the same function entry.
    /// </summary>
    private List<int> m_ModuleIdList;
    private List<string> m_ModuleNameList;
    private List<int> m_LevelList;
    private List<int> m_TypeList;
    public NpcModel()
    {
        m_ModuleIdList = new List<int>();
        m_ModuleNameList = new List<string>();
        m_TypeList = new List<int>();
        m_LevelList = new List<int>();
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        this.m_npcConfDic = TextReader.ReadConfigs<int, NpcVo>(tableName, errorTips);
    }

    public void ParseNpcFunConfig(string tableName, string errorTips)
    {
        this.m_NpcConfDict = TextReader.ReadConfigs<int, NpcFunVo>(tableName, errorTips);
    }

    public NpcVo GetNpcVo(int npcId)
    {
        return m_npcConfDic.GetValue(npcId);
    }


    public NpcFunVo GetNpcFuncVo(int id)
    {
        return m_NpcConfDict.GetValue(id);

    }

    /// <summary>
    /// 解析NPC对话中的功能列表 data.FuncId
    /// </summary>
    public List<int> ParsingFuncConfig(int npcId)
    {
        // Cleared first so an NPC with no config row returns an empty list instead of the previous
        // NPC's entries.
        m_ModuleIdList.Clear();
        m_ModuleNameList.Clear();
        m_LevelList.Clear();
        NpcVo vo = this.GetNpcVo(npcId);
        if (vo != null)
        {
            string[] funcId = vo.funcId.Split(',');
            for (int i = 0; i < funcId.Length; i++)
            {
                // For example funcId "101,0,102" yields ids [101, 102]; zero entries are skipped
                // and a non-numeric piece makes int.Parse throw.
                int id = int.Parse(funcId[i]);
                if (id != 0)
                {
                    NpcFunVo funVo = GetNpcFuncVo(id);
                    m_LevelList.Add(funVo.level);
                    m_ModuleIdList.Add(id);
                    m_ModuleNameList.Add(funVo.name);
                }

            }
        }

        return m_ModuleIdList;
    }


    public List<int> GetModuleIdList()
    {
        return m_ModuleIdList;
    }


    public List<string> GetModuleNameList()
    {
        return m_ModuleNameList;
    }

    public List<int> GetModuleLevelList()
    {
        return m_LevelList;
    }

    internal List<int> GetNpcTypeList(int count, int value = 0)
    {
        // Refills the shared list with count copies of value, e.g. (3, 1) gives [1, 1, 1]; a count
        // of 0 or less yields an empty list.
        m_TypeList.Clear();
        for (int i = 0; i < count; i++)
        {
  
            m_TypeList.Add(value);
        }
      
        return m_TypeList;
    }
}


[Serializable]
public class NpcFunVo : IConfig<int>
{

    public int id;
    public int level;
    public string name;
    public int GetKey()
    {
        return this.id;
    }

}

/// <summary>
/// NPC表 型
/// </summary>
[Serializable]
public class NpcVo : IConfig<int>
{

    public int protoid;
    public string name;
    public int prefabid;
    public int lv;
    public int bornx;
    public int borny;
    public int bornz;
    public string dialog;
    public string funcId;
    public int ai;
    public string aiparams;
    public int aiinterval;
    public float offsetX;
    public float offsetY;
    public float offsetZ;
    /// <summary>
    /// Exposes protoid as the IConfig key.
    /// </summary>
    public int GetKey()
    {
        return protoid;
    }

    public string dialogIcon = "StarS";
    public float dialogHeight = 2f;
}
