/*
 * Holds scene configuration and the player's stage progress. ParseConfig loads SceneVo rows from
 * DataManager and expands their '|'-separated children and prescene strings into int lists, which
 * IsHavePreSceneId and IsSceneOpen later read. Server messages registered in the constructor keep
 * the current dungeon state and m_stageList up to date, and the award, unlock and pass lookups all
 * scan that list. The stype checks split scenes into city, battle, PVE and PVP bands by number
 * range.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Engine;

/// <summary>
/// Serializable scene table row keyed by protoid; children and prescene are '|'-separated id
/// strings that SceneModel.ParseConfig turns into childrenList and presceneList.
/// </summary>
[Serializable]
public class SceneVo : IConfig<int>
{
    public int protoid;
    public string name;
    public int prefabid;
    public int stype;
    public int can_pause;
    public float bornx;
    public float bornz;
    public int taskid;
    public string prescene;
    public int star;
    public int tmlimit;
    public int relive_type;
    public int relive_num;
    public int relivex;
    public int relivez;
    public int sdscore;
    public int vigour;
    public int chapterId;
    public int person_num;
    public string soundId;
    public int introIcon;
    public string introDesc;
    public int hard;
    public string children;
    public string passAward;
    public int can_mulitTeam;
    public int enterlv;
    public string sceneid;
    public float countDownTime; //相对开始游戏时间，副本开始倒计时时间
    public float resurTime; //复活倒计时间(秒)
    public float resurMaxTime; //复活后无敌时间(秒)
    public int resurRatio; //复活扣除经验万份比
    public int doorId;
    public int isCanTeam;
    public string CameraConf = "7.5|55|180|0|2|0";  //摄影机跟随参数
    public int buy_type;//购买类型
    public int challenge_times;//挑战次数
    public int challenge_type;
    public List<int> childrenList;
    public List<int> presceneList;

    public int GetKey()
    {
        return protoid;
    }
}

/// <summary>
/// PLOT_TYPE rows are the ones ParseConfig gathers into m_sceneList; FIGHT_TYPE and HIDDEN_TYPE
/// both fall in the 11 to 50 PVE band of the stype checks.
/// </summary>
public class SceneConst
{
    //场景类型
    public static readonly int PLOT_TYPE = 11;
    public static readonly int FIGHT_TYPE = 20;
    public static readonly int HIDDEN_TYPE = 21;
}

public class SceneModel : BaseModel
{
    /// <summary>
    /// Overwritten by each dungeon-info message; true only when that message's isSingle is 1.
    /// </summary>
    public bool isSingleCopy = true;
    private Dictionary<int, SceneVo> m_sceneDic;
    private Dictionary<int, SceneAwardVo> m_SceneAward;
    public int TargetRoleId = -1;
    public int ReliveCounted;
    public int SceneID = 0;
    public int SceneId;
    public int BeforeSceneId = 0;
    public int AfterSceneId = 0;
    /// <summary>
    /// Replaced wholesale by a progress response and patched per scene by progress updates; each
    /// entry's sceneId and star drive GetAword, IsSceneOpen and isInPassSceneList.
    /// </summary>
    public List<Proto_p_progress_info> m_stageList;  //保存已经通关的副本
    public Proto_p_progress_info m_stageUpdateInfo;
    public List<SceneVo> m_sceneList;          //保存普通和精英副本的集合

    /// <summary>
    /// Set when an update brings a scene not yet in m_stageList; nothing in this class resets it.
    /// </summary>
    public bool updateFlag = false;

    /// <summary>
    /// Both lists start empty, so scans made before the first server message find nothing: GetAword
    /// then falls to awardD and isInPassSceneList returns -1.
    /// </summary>
    public SceneModel()
    {
        InitSocketListener();
        m_sceneList = new List<SceneVo>();       
        m_stageList = new List<Proto_p_progress_info>();
    }

    /// <summary>
    /// Rows come from DataManager's loaded SceneVo dictionary rather than from tableName, and that
    /// dictionary is kept by reference as m_sceneDic.
    /// </summary>
    public void ParseConfig(string tableName,string errorTips)
    {
        m_sceneDic = Singleton<DataManager>.Instance.GetConfigVoDic<SceneVo>();
        foreach (KeyValuePair<int, SceneVo> vo in m_sceneDic)
        {
            // Every row gets non-null lists, empty when the source string is null, so later Count
            // checks need no null test.
            ParseStr(vo.Value.children, out vo.Value.childrenList);
            ParseStr(vo.Value.prescene, out vo.Value.presceneList);
            // Only plot scenes are listed, capped at 20 counting entries already present, in
            // dictionary enumeration order.
            if(vo.Value.stype == SceneConst.PLOT_TYPE)
            {
                if (m_sceneList.Count < 20)
                {
                    m_sceneList.Add(vo.Value);
                }
            }
        }
    }

    /// <summary>
    /// Loads the award table named by tableName into m_SceneAward, keyed by sceneId through
    /// SceneAwardVo.GetKey.
    /// </summary>
    public void ParseAwardConfig(string tableName, string errorTips)
    {
        m_SceneAward = TextReader.ReadConfigs<int, SceneAwardVo>(tableName, errorTips);
        foreach (KeyValuePair<int, SceneAwardVo> vo in m_SceneAward)
        {
        }
    }

    /// <summary>
    /// Splits on '|' and parses each piece with int.Parse, so "1001|1002" gives [1001, 1002]; a
    /// non-numeric piece throws FormatException out of ParseConfig.
    /// </summary>
    private void ParseStr(string Str, out List<int> strList)
    {
        strList = new List<int>();
        if (null == Str)
        {
            return;
        }
        string[] x = Str.Split('|');
        
        for (int i = 0; i < x.Length; i++)
        {
            strList.Add(int.Parse(x[i]));
        }
    }

    /// <summary>
    /// Turns "a,b|c,d" into keys a to b and c to d; a repeated key makes Dictionary.Add throw, and
    /// unlike the list overload a null Str throws at Split.
    /// </summary>
    private void ParseStr(string Str, out Dictionary<int,int>  dic)
    {
        dic = new Dictionary<int, int>();
        string[] x = Str.Split('|');
        foreach (string st in x)
        {
            string[] st1 = st.Split(',');
            dic.Add(int.Parse(st1[0]), int.Parse(st1[1]));
        }
        
    }
    #region 协议相关
    /// <summary>
    /// Wires server protocol ids and the L2C copy-result game event to the handlers below; it runs
    /// from the constructor, so each SceneModel instance adds its own listeners.
    /// </summary>
    void InitSocketListener()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Scene_Dungeon_info, On_S2C_Scene_Dungeon_info);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Scene_Judger_change, On_S2C_Scene_Judger_change);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.L2C_COPY_RESULT,OnL2CCopyResult);
        //阶段进度信息
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Progress_Progress_resp, OnStageProgressInfo);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Progress_Progress_update, OnStageProgressUpdate);
    }

    private void OnL2CCopyResult(object obj)
    {
        //成功通关副本
    }

    /// <summary>
    /// Records the dungeon the server placed the player in: its scene proto id goes to SceneId,
    /// plus the relive count and the isSingle flag.
    /// </summary>
    private void On_S2C_Scene_Dungeon_info(ProtoBase proto)
    {
        Proto_S2C_Scene_Dungeon_info p = proto as Proto_S2C_Scene_Dungeon_info;
        SceneId = p.sceneProto;
        ReliveCounted = p.relive;
        isSingleCopy = p.isSingle == 1 ? true : false;
    }

    /// <summary>
    /// Sets the main role's IsJudge exactly when the message's roleId equals the local role's id,
    /// and clears it otherwise.
    /// </summary>
    private void On_S2C_Scene_Judger_change(ProtoBase proto)
    {
        Proto_S2C_Scene_Judger_change p = proto as Proto_S2C_Scene_Judger_change;
        EntityMainRole.Instance.IsJudge = p.roleId == DataEntry.roleModel.RoleId;
    }
    #endregion

    /// <summary>
    /// This getter and GetSceneAward read the loaded dictionaries through the GetValue extension,
    /// so they need ParseConfig or ParseAwardConfig to have run first.
    /// </summary>
    public SceneVo GetSceneVo(int sceneProtoId)
    {
        return m_sceneDic.GetValue(sceneProtoId);
    }

    public SceneAwardVo GetSceneAward(int sceneId)
    {
        return m_SceneAward.GetValue(sceneId);
    }
    /// <summary>
    /// 获取场景物件子列表
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public List<int> GetChildrenList(int sceneId)
    {
        // Returns the list built in ParseConfig itself, so callers share that instance; an unknown
        // id gives null.
        if (m_sceneDic.ContainsKey(sceneId))
        {
            return m_sceneDic[sceneId].childrenList;
        }
        return null;
    }

    /// <summary>
    /// 根据场景Id判断是否为战斗地图(剧情，修炼场，怪物副本等都在这个类型下面)
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public bool IsBattleSceneById(int sceneId)
    {
        // Unknown ids make each ById check return false. Bands: up to 10 is city, 11 to 50 PVE,
        // above 50 PVP, and above 10 battle, which covers PVE plus PVP; e.g. FIGHT_TYPE 20 is
        // battle and PVE but neither city nor PVP.
        SceneVo vo = GetSceneVo(sceneId);
        if (vo != null)
        {
            return IsBattleSceneByType(vo.stype);
        }
        return false;
    }

    public bool IsBattleSceneByType(int sceneType)
    {
        return sceneType > 10;
    }

    /// <summary>
    /// 根据场景Id判断是否为城镇
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public bool IsCitySceneById(int sceneId)
    {
        SceneVo vo = GetSceneVo(sceneId);
        if (vo != null)
        {
            return IsCitySceneByType(vo.stype);
        }
        return false;
    }

    public bool IsCitySceneByType(int sceneType)
    {
        return sceneType <= 10;
    }
    /// <summary>
    /// 根据场景Id判断是否为pve地图
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public bool IsPVESceneById(int sceneId)
    {
        SceneVo vo = GetSceneVo(sceneId);
        if (vo != null)
        {
            return IsPVESceneByType(vo.stype);
        }
        return false;
    }

    /// <summary>
    /// 根据场景类型判断是否为pve地图
    /// </summary>
    /// <param name="sceneType"></param>
    /// <returns></returns>
    public bool IsPVESceneByType(int sceneType)
    {
        return sceneType > 10 && sceneType <= 50;
    }

    /// <summary>
    /// 根据场景Id判断是否为pvp地图
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public bool IsPVPSceneById(int sceneId)
    {
        SceneVo vo = GetSceneVo(sceneId);
        if (vo != null)
        {
            return IsPVPSceneByType(vo.stype);
        }
        return false;
    }

    /// <summary>
    /// 根据场景类型判断是否为pvp地图
    /// </summary>
    /// <param name="sceneType"></param>
    /// <returns></returns>
    public bool IsPVPSceneByType(int sceneType)
    {
        return sceneType > 50;
    }

    public List<SceneVo> SceneDicToSceneList()
    {
        // Builds a fresh list on each call, in dictionary enumeration order, holding the same
        // SceneVo objects.
        List<SceneVo> sceneList = new List<SceneVo>();
        foreach(KeyValuePair<int,SceneVo> obj in m_sceneDic)
        {
            sceneList.Add(obj.Value);
        }
        return sceneList;
    }

    public string GetAword(int sceneId)
    {
        // Takes the star count of the first progress entry for the scene: 3 gives awardS, 2
        // awardA, 1 awardB, 0 awardC; a scene absent from m_stageList keeps -1 and gets awardD, as
        // does any other count.
        int stage = -1;
        for (int i = 0; i < m_stageList.Count; i++ )
        {
            if(sceneId == m_stageList[i].sceneId)
            {
                stage = m_stageList[i].star;
                break;
            }
        }
        if(stage == 3)
         return GetSceneAward(sceneId).awardS;
        else if (stage == 2)
            return GetSceneAward(sceneId).awardA;
        else if (stage == 1)
            return GetSceneAward(sceneId).awardB;
        else if (stage == 0)
            return GetSceneAward(sceneId).awardC;
        else
            return GetSceneAward(sceneId).awardD;
    }

    /// <summary>
    /// 查询有没有前置副本
    /// </summary>
    /// <param name="sceneId"></param>
    public SceneVo IsHavePreSceneId(int sceneId)
    {
        // Returns the scene's own row, not its prerequisite, when presceneList is non-empty and
        // its first id isn't 0, so a prescene of "0" means no prerequisite.
        SceneVo vo = GetSceneVo(sceneId);
        if (vo.presceneList.Count > 0 && vo.presceneList[0] != 0)
        {
            return vo;
        }
        return null;
    }
    //获取副本是否可进入
    public bool IsSceneOpen(int SceneId)
    {
        SceneVo vo = IsHavePreSceneId(SceneId);
        //判断有没有前置副本
        if (vo == null)
            return true;
        bool hasId = false;
        int hasNum = 0;
        // Counts, for each prerequisite id, the progress entries with that sceneId, and opens the
        // scene only when the count equals the number of prerequisites. E.g. prescene "101|102"
        // with both in m_stageList gives 2 == 2, true; with only 101 it gives 1, false.
        for (int i = 0; i < vo.presceneList.Count; i++)
        {
            if(m_stageList != null)
            {
                for (int k = 0; k < m_stageList.Count; k++)
                {
                    if (vo.presceneList[i] == m_stageList[k].sceneId)
                    {
                        hasNum++;
                    }
                }
            }
        }
        if(hasNum == vo.presceneList.Count)
        {
            hasId = true;
        }
        return hasId;
    }

    private void OnStageProgressInfo(ProtoBase protoData)
    {
        // The old list is emptied, then the field points at the message's plist, which becomes the
        // live list that later updates modify.
        m_stageList.Clear();
        Proto_S2C_Progress_Progress_resp progressData = protoData as Proto_S2C_Progress_Progress_resp;
        m_stageList = progressData.plist;      
    }

    private void OnStageProgressUpdate(ProtoBase protoData)
    {
        Proto_S2C_Progress_Progress_update progressData = protoData as Proto_S2C_Progress_Progress_update;
        m_stageUpdateInfo = progressData.pinfo;
        bool state = false;
        // Every entry with the updated sceneId is replaced; if none matched, the entry is appended
        // and updateFlag set. Lua gets C2L_STAGE_UPDATE_INFO in both cases.
        for (int i = 0; i < m_stageList.Count; i++ )
        {
            if (m_stageList[i].sceneId == m_stageUpdateInfo.sceneId)
            {
                state = true;
                m_stageList[i] = m_stageUpdateInfo;
            }          
        }
        if (!state)
        {
            m_stageList.Add(m_stageUpdateInfo); 
            updateFlag = true;
        }
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_STAGE_UPDATE_INFO,null);
    }
    //查询这个副本是否已经通关
    public int isInPassSceneList(int sceneId)
    {
        // Returns the index into m_stageList of the first entry for the scene, or -1 when there is
        // none.
        for(int i = 0; i < m_stageList.Count; i++)
        {          
            if(m_stageList[i].sceneId == sceneId)
            {
                return i;
            }
        }
        return -1;
    }
}
