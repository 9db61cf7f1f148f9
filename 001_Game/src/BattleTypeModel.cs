/*
 * Indexes the battle type table for single and team battles and passes PvP server messages on to
 * Lua. ParseConfig splits the config rows into single and team groups. Each group is kept both by
 * battle id and ordered by each row's sort value, so the getters can return either form. The four
 * protocol handlers pass their messages on to Lua. Role info is also kept for the PvpRetRoleInfo
 * property, and sign results and 1v1 victories can open windows.
 */
using System.Collections.Generic;

using Engine;
using Engine.Utility;

public class BattleTypeModel : BaseModel
{
    /// <summary>
    /// Rows grouped by battleid, then by type.
    /// </summary>
    private Dictionary<int, Dictionary<int, BattleTypeVo>> m_battleTypeDic;
    private Dictionary<int, BattleTypeVo> m_singleTypeDic; //单人战斗类型
    private Dictionary<int, BattleTypeVo> m_mutiTypeDic;   //组队战斗类型
    private SortedDictionary<int, BattleTypeVo> m_sortedSingleDic;
    private SortedDictionary<int, BattleTypeVo> m_sortedMutiDic;
    private Dictionary<int, BattleTypeVo> m_BattleTypeDic;
    private Proto_S2C_Pvp_RetRoleInfo m_PvpRetRoleInfo;

    private int m_singleLimitLv;
    private int m_mutiLimitLv;
    private int m_curType;
    private int m_curEnterFlag;

    public BattleTypeModel()
    {
        m_singleLimitLv = 0;
        m_mutiLimitLv = 0;

        m_singleTypeDic = new Dictionary<int, BattleTypeVo>();
        m_mutiTypeDic = new Dictionary<int, BattleTypeVo>();

        m_sortedSingleDic = new SortedDictionary<int, BattleTypeVo>();
        m_sortedMutiDic = new SortedDictionary<int, BattleTypeVo>();
        m_BattleTypeDic = new Dictionary<int, BattleTypeVo>();
        AddEventListener();
    }

    private void AddEventListener()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Pvp_Pvp_sign     , OnPvpSignResult);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Pvp_Victory_1v1  , OnPvpVictory1V1);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Pvp_Pvp_exit     , OnPvpExit);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Pvp_RetRoleInfo   , OnPvpRetRoleInfo);
    }

    private void OnPvpSignResult(ProtoBase protocalData)
    {
        Proto_S2C_Pvp_Pvp_sign proto = protocalData as Proto_S2C_Pvp_Pvp_sign;
        // The sign result always reaches Lua. For the E_KuaFu_Boss type, the captain (isCaptain 1)
        // also gets window 100134 with isMatch true and the battle id.
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_PVP_SIGN_RESULT, proto);
        //跨服首领匹配成功
        if (proto.pvpType == (int)Pvp_Defines.E_KuaFu_Boss)
        {
            if (1 == proto.isCaptain)
            {
                Dictionary<string, object> dicData = new Dictionary<string, object>();
                dicData.Add("isMatch", true);
                dicData.Add("battleId", (int)Pvp_Defines.E_KuaFu_Boss);
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100134, dicData);
            }
        }
    }

    private void OnPvpVictory1V1(ProtoBase protocalData)
    {
        // The battle panel is hidden before the victory window 100133 is requested.
        Singleton<BattlePanelView>.Instance.SetActive(false);
        Proto_S2C_Pvp_Victory_1v1 proto = protocalData as Proto_S2C_Pvp_Victory_1v1;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100133, proto);
    }

    private void OnPvpExit(ProtoBase protocalData)
    {
        Proto_S2C_Pvp_Pvp_exit proto = protocalData as Proto_S2C_Pvp_Pvp_exit;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_PVP_EXIT_RESULT, proto);
    }

    private void OnPvpRetRoleInfo(ProtoBase protocalData)
    {
        // Stored before the dispatch, so PvpRetRoleInfo already returns this message when the
        // event goes out.
        m_PvpRetRoleInfo = protocalData as Proto_S2C_Pvp_RetRoleInfo;
        // A robot opponent is the copy an offline PK scene puts up and asks the arena for (SceneOfflinePK).
        if (m_PvpRetRoleInfo.isRobot == 1) DataEntry.sceneModel.TargetRoleId = m_PvpRetRoleInfo.roleBriefInfo.roleId;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_PVP_RET_ROLE_INFO, m_PvpRetRoleInfo);
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        List<BattleTypeVo> list = TextReader.ReadConfigList<BattleTypeVo>(tableName, errorTips);
        m_battleTypeDic = GameTools.List2Dictionary<int, int, BattleTypeVo>(list, "battleid", "type");
        foreach (int battleId in m_battleTypeDic.Keys)
        {
            foreach (int type in m_battleTypeDic[battleId].Keys)
            {
                // Rows with type single go to the single group, and every other type goes to the
                // team group. Within a group, Add throws on a repeated battleid, such as one
                // battleid with two non-single types, or on a repeated sort value. Nothing is
                // cleared first, so a second ParseConfig call throws as well.
                if (type==(int)BattleType.single)
                {
                    // A limit of 0 means no row has been seen yet; after that the smaller lv wins,
                    // so rows with lv 10, 5 and 20 leave 5.
                    if (m_singleLimitLv == 0 || m_singleLimitLv > m_battleTypeDic[battleId][type].lv)
                    {
                        m_singleLimitLv = m_battleTypeDic[battleId][type].lv;
                    }
                    m_singleTypeDic.Add(battleId, m_battleTypeDic[battleId][type]);
                    m_sortedSingleDic.Add(m_battleTypeDic[battleId][type].sort, m_battleTypeDic[battleId][type]);
                }
                else
                {
                    if (m_mutiLimitLv == 0 || m_mutiLimitLv > m_battleTypeDic[battleId][type].lv)
                    {
                        m_mutiLimitLv = m_battleTypeDic[battleId][type].lv;
                    }
                    m_mutiTypeDic.Add(battleId, m_battleTypeDic[battleId][type]);
                    m_sortedMutiDic.Add(m_battleTypeDic[battleId][type].sort, m_battleTypeDic[battleId][type]);
                }
                // Holds one entry per battleid; when a battleid has several types, the last one
                // enumerated stays.
                m_BattleTypeDic[battleId] = m_battleTypeDic[battleId][type];
            }
        }
    }

    public BattleTypeVo GetBattleTypeVo(int battleId,int type)
    {
        // Throws KeyNotFoundException if either key is missing.
        return m_battleTypeDic[battleId][type];
    }
    
    public Dictionary<int, BattleTypeVo> GetSingleTypeDic()
    {
        return m_singleTypeDic;
    }

    public Dictionary<int, BattleTypeVo> GetMutiTypeDic()
    {
        return m_mutiTypeDic;
    }

    public Dictionary<int, BattleTypeVo> GetBattleTypeDic()
    {
        return m_BattleTypeDic;
    }

    public List<BattleTypeVo> GetSingleTypeList()
    {
        // Returns a new list ordered by sort ascending, so changes to it do not touch the model.
        return new List<BattleTypeVo>(m_sortedSingleDic.Values);
    }

    public List<BattleTypeVo> GetMutiTypeList()
    {
        return new List<BattleTypeVo>(m_sortedMutiDic.Values);
    }

    public int CurType{get { return m_curType; }set { m_curType = value; }}
    public int CurEnterFlag { get { return m_curEnterFlag; } set { m_curEnterFlag = value; } }
    public Proto_S2C_Pvp_RetRoleInfo PvpRetRoleInfo{get{ return m_PvpRetRoleInfo; }}
}
