/*
 * Loads scene object rows and answers lookups by scene, order, object type and group. ParseConfig
 * takes the row list from DataManager and also indexes it as sceneid to order to row; the
 * dictionary serves whole-scene lookups, while the type and group queries scan the full list.
 */
using System;
using System.Collections.Generic;
using Engine;

/// <summary>
/// 场景物件配置数据
/// </summary>
[Serializable]
public class SceneObjVo
{
    public int sceneid;
    public int order;
    public int otype;
    public int protoid;
    public int group;
    public int initadd;
    public float bornx;
    public float borny;
    public float bornz;
    public float face;
    public int force;
    public int intype;
    public int control;
    public string buffids = "";
    private object[] m_buffidList = null;
    /// <summary>
    /// Converts buffids through BTTool.StrToList on the first call and caches it; a null result is
    /// recomputed on the next call.
    /// </summary>
    public object[] GetBuffIdList()
    {
        if(null == m_buffidList)
        {
            m_buffidList = BTTool.Instance.StrToList(buffids);
        }
        return m_buffidList;
    }
}

/// <summary>
/// 场景物件数据
/// </summary>
public class SceneObjModel : BaseModel
{
    public List<SceneObjVo> list;
    private Dictionary<int, Dictionary<int,SceneObjVo>> m_sceneOjbDic;

    public void ParseConfig(string tableName,string errorTips)
    {
        list = Singleton<DataManager>.Instance.GetConfigVoList<SceneObjVo>();
        // Both keys are picked by field names passed as strings, so renaming sceneid or order must
        // be matched here.
        m_sceneOjbDic = GameTools.List2Dictionary<int, int, SceneObjVo>(list, "sceneid","order");
    }

    /// <summary>
    /// 根据场景Id获取物件ID
    /// </summary>
    /// <param name="sceneProtoId"></param>
    /// <returns></returns>
    public Dictionary<int,SceneObjVo> GetSceneObjDic(int sceneProtoId)
    {
        return m_sceneOjbDic.GetValue(sceneProtoId);
    }


    /// <summary>
    /// 根据场景Id和type获取物件ID列表
    /// </summary>
    /// <param name="sceneId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<SceneObjVo> GetCurrSceneObjList(int sceneId, int type)
    {
        // Linear scan of every row in list order; an empty list, never null, means nothing
        // matched. GetCfgsByGroupId works the same way on sceneid and group.
        List<SceneObjVo> monsterList = new List<SceneObjVo>();
        for (int i = 0; i < list.Count; i++)
        {
            SceneObjVo sceneObjVo = list[i];
            if (sceneObjVo.sceneid.Equals(sceneId) && sceneObjVo.otype.Equals(type) )
            {
                monsterList.Add(sceneObjVo);
            }
        }
        return monsterList;
    }

    public List<SceneObjVo> GetCfgsByGroupId(int sceneId, int groupId)
    {
        List<SceneObjVo> targetList = new List<SceneObjVo>();
        for (int i = 0; i < list.Count; i++)
        {
            SceneObjVo vo = list[i];
            if (vo.sceneid == sceneId && vo.group == groupId)
            {
                targetList.Add(vo);
            }
        }
        return targetList;
    }
}
