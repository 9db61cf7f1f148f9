/*
 * Loads trigger rows and looks them up by scene and order. ParseConfig indexes the rows as sceneid
 * to order to TriggerVo, and the two GetConfig overloads return a scene's triggers or one trigger,
 * logging in red when a lookup misses. Each TriggerVo converts its condition and action parameter
 * strings through BTTool.StrToList on first request and caches the result.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Engine;

[Serializable]
public class TriggerVo
{
    public int sceneid;
    public int order;
    public float delay;
    public int condition;
    public string condition_params;
    public int action;
    public string action_params;
    public int init;
    public int group;
    private object[] m_conditionParamList=null;
    private object[] m_actionParamList=null;
    public object[] GetConditionParamList()
    {
        if(null==m_conditionParamList)
        {
            m_conditionParamList = BTTool.Instance.StrToList(condition_params);
        }
        return m_conditionParamList;
    }
    public object[] GetActionParamList()
    {
        if(null==m_actionParamList)
        {
            m_actionParamList = BTTool.Instance.StrToList(action_params);
        }
        return m_actionParamList;
    }
}

public class TriggerModel : BaseModel
{
    Dictionary<int, Dictionary<int, TriggerVo>> m_voDic;

    public void ParseConfig(string tableName,string errorTips)
    {
        List<TriggerVo> list = TextReader.ReadConfigList<TriggerVo>(tableName, errorTips);
        m_voDic = GameTools.List2Dictionary<int, int, TriggerVo>(list, "sceneid", "order");
    }
    public Dictionary<int, TriggerVo> GetConfig(int key)
    {
        Dictionary<int, TriggerVo> ret = null;
        if (!m_voDic.TryGetValue(key, out ret))
        {
            // A missing key 1 is not logged; every other missing scene is.
            if (key != 1)
                Logger.Log("触发器配置: 场景不存在:" + key, Color.red);
        }
        return ret;
    }
    public TriggerVo GetConfig(int key1, int key2)
    {
        TriggerVo ret = null;
        Dictionary<int, TriggerVo> dic = GetConfig(key1);
        if (null!=dic)
        {
            // Only a missing order inside an existing scene is logged here; a missing scene was
            // already reported by the first overload.
            if (!dic.TryGetValue(key2, out ret))
            {
                Logger.Log("触发器配置:触发器不存在:" + key1 + "," + key2, Color.red);
            }
        }
        return ret;
    }
}
