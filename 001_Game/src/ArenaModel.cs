/*
 * Keeps the client's copy of arena state and turns battle reports into display lines. The
 * constructor registers five protocol handlers, which copy reply fields into the public members
 * before raising a Lua event. OnArenaInfo replaces the whole snapshot, and the other handlers
 * change single values. BattleRecord is shared by the full and single report paths and appends
 * each line it builds to m_kRecordList.
 */
using System;
using System.Collections.Generic;

using Engine;
using Engine.Utility;

/// <summary>
/// 竞技场数据
/// </summary>
public class ArenaModel : BaseModel
{
    public string m_sSingleReport = "";
    /// <summary>
    /// OnArenaInfo clears it and refills it newest first; each OnSingleReport then appends one more
    /// line at the end.
    /// </summary>
    public List<string> m_kRecordList;
    public int m_iMyRank;
    public int m_iFreeFightNum;
    public int m_iFightCdTime;
    public int m_iAwardTime;
    public int m_iFightNum;
    public int m_iAwardRank;
    /// <summary>
    /// Holds the list object from the latest arena info message itself, not a copy.
    /// </summary>
    public List<Proto_arenaplayer> m_kPlayerlist;

    public ArenaModel()
    {
        m_kRecordList = new List<string>();
        m_kPlayerlist = new List<Proto_arenaplayer>();

        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Arena_RetArenaInfo       , OnArenaInfo);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Arena_SingleReport      , OnSingleReport);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Arena_RetClearCd        , OnRetClearCd);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Arena_RetAddFightNum    , OnAddFightNum);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Arena_RetGetAward       , OnGetAward);
    }

    /// <summary>
    /// Returns the first player whose roleId matches, or null when none does.
    /// </summary>
    public Proto_arenaplayer GetPlayerInfoByRoleId(int roleId)
    {
        for(int i = 0 ; i < m_kPlayerlist.Count ; i++)
        {
            if (m_kPlayerlist[i].roleId == roleId)
            {
                return m_kPlayerlist[i];
            }
        }
        return null;
    }

    //////////////////////////////////////////////////////// protocol
    void OnGetAward(ProtoBase protoData)
    {
        Proto_S2C_Arena_RetGetAward proto = protoData as Proto_S2C_Arena_RetGetAward;
        m_iAwardTime = proto.time;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ARENA_GET_REWARD_CD);
    }

    void OnArenaInfo(ProtoBase protoData)
    {
        Proto_S2C_Arena_RetArenaInfo proto = protoData as Proto_S2C_Arena_RetArenaInfo;

        // Cleared first because BattleRecord only appends; the loop below rebuilds every line.
        m_kRecordList.Clear();

        m_iMyRank     = proto.myRank;
        m_iFreeFightNum     = proto.freeFightNum;
        m_iFightCdTime  = proto.fightCdTime;
        m_iFightNum = proto.fightNum;
        m_iAwardTime = proto.awardTime;
        m_kPlayerlist = proto.playerlist;
        m_iAwardRank = proto.awardRank;

        List<Proto_arenareport> reportlist = proto.reportlist;
        // Sorts the message's own list in place by time, newest first: times 300, 100, 200 are
        // formatted as 300, 200, 100. reportlist and proto.reportlist are the same list, so the
        // loop sees the sorted order.
        reportlist.Sort(delegate(Proto_arenareport x, Proto_arenareport y) 
            {
                return y.time.CompareTo(x.time);
            });
        for (int i = 0; i < proto.reportlist.Count; i++)
        {
            BattleRecord(proto.reportlist[i]);
        }
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ARENA_INFO);
    }

    void OnSingleReport(ProtoBase protoData)
    {
        Proto_S2C_Arena_SingleReport proto = protoData as Proto_S2C_Arena_SingleReport;
        
        m_sSingleReport = BattleRecord(proto.report);

        // If the local role is roleId1, the rank comes from rank1 and the report time becomes the
        // fight cd time; otherwise only the rank is set, from rank2.
        if (proto.report.roleId1 == DataEntry.roleModel.RoleId)
        {
            m_iMyRank = proto.report.rank1;
            m_iFightCdTime = proto.report.time;
        }
        else
        {
            m_iMyRank = proto.report.rank2;
        }

        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ARENA_SINGLE_REPORT);
    }

    void OnRetClearCd(ProtoBase protoData)
    {
        Proto_S2C_Arena_RetClearCd proto = protoData as Proto_S2C_Arena_RetClearCd;
        // Only res 1 counts as success; any other value changes nothing and raises no event.
        if (proto.res == 1)
        {
            m_iFightCdTime = 0;
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ARENA_RETCLEARCD);
        }
    }

    void OnAddFightNum(ProtoBase protoData)
    {
        Proto_S2C_Arena_RetAddFightNum proto = protoData as Proto_S2C_Arena_RetAddFightNum;
        if (proto.res == 1)
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ARENA_ADD_FIGHT_NUM);
        }
    }

    /// <summary>
    /// Builds one line from the local role's side, returns it and also appends it to m_kRecordList.
    /// The opponent name is colored and wrapped in angle brackets; res 0 picks the red failure
    /// text, and any other res picks the green victory text.
    /// </summary>
    string BattleRecord(Proto_arenareport reportInfo)
    {
        Proto_arenareport proto = reportInfo;


        string strDate = TimeStampForTime.GetTimeDate((uint)proto.time);
        string strHour = TimeStampForTime.GetTimeHour((uint)proto.time);

        string strTime = strDate + strHour;

        string strRecord = string.Empty;
        string strResult = string.Empty;
        string strUserName = string.Empty;
        string strRank = string.Empty;

        // The local role is roleId1, and the text says it started the fight. With res 0, rank2
        // greater than rank1 reports a drop to rank2 (rank1 5, rank2 8 gives 降至8位). With any other
        // res, rank2 smaller than rank1 reports a rise to rank2 (rank1 10, rank2 5 gives 升至5位).
        // All other cases say the rank is unchanged.
        if (proto.roleId1 == DataEntry.roleModel.RoleId)
        {
            strUserName = string.Format("<{0}>", proto.roleName2);
            strUserName = ColorManager.Instance.GetColorString(strUserName, "#088EFF");
            strRank = proto.rank2.ToString();
            strRank = ColorManager.Instance.GetColorString(strRank, "#E46D0A");
            if (proto.res == 0)
            {
                strResult = "战斗失败!";
                strResult = ColorManager.Instance.GetColorString(strResult, "#FF0000");
                if (proto.rank2 < proto.rank1 || proto.rank2 == proto.rank1)
                {
                    strRecord = string.Format("{0}     你对{1}发起战斗,{2}你的排名不变", strTime, strUserName, strResult);
                }
                else
                {
                    strRecord = string.Format("{0}     你对{1}发起战斗,{2}你的排名降至{3}位.", strTime, strUserName, strResult, proto.rank2);                    
                }
            }
            else
            {
                strResult = "战斗胜利!";
                strResult = ColorManager.Instance.GetColorString(strResult, "#00FF00");
                if (proto.rank2 > proto.rank1 || proto.rank2 == proto.rank1)
                {
                    strRecord = string.Format("{0}     你对{1}发起战斗,{2}你的排名不变", strTime, strUserName, strResult);
                }
                else
                {
                    strRecord = string.Format("{0}     你对{1}发起战斗,{2}你的排名升至{3}位.", strTime, strUserName, strResult, proto.rank2);
                }
            }
        }
        else
        {
            // The local role is not roleId1, and the text says the opponent started the fight.
            // Here rank1 decides: with res 0, rank1 below rank2 reports a rise to rank1. With any
            // other res, rank1 above rank2 reports a drop to rank1 (rank2 3, rank1 7 gives 降至7位).
            // Otherwise the rank is unchanged.
            strUserName = string.Format("<{0}>", proto.roleName1);
            strUserName = ColorManager.Instance.GetColorString(strUserName, "#088EFF");
            strRank = proto.rank1.ToString();
            strRank = ColorManager.Instance.GetColorString(strRank, "#E46D0A");
            if (proto.res == 0)
            {
                strResult = "战斗失败!";
                strResult = ColorManager.Instance.GetColorString(strResult, "#FF0000");
                if (proto.rank1 > proto.rank2 || proto.rank1 == proto.rank2)
                {
                    strRecord = string.Format("{0}     {1}对你发起战斗,{2}你的排名不变", strTime, strUserName, strResult);
                }
                else
                {
                    strRecord = string.Format("{0}     {1}对你发起战斗,{2}你的排名升至{3}位.", strTime, strUserName, strResult, proto.rank1);
                }
            }
            else
            {
                strResult = "战斗胜利!";
                strResult = ColorManager.Instance.GetColorString(strResult, "#00FF00");
                if (proto.rank1 < proto.rank2 || proto.rank1 == proto.rank2)
                {
                    strRecord = string.Format("{0}     {1}对你发起战斗,{2}你的排名不变", strTime, strUserName, strResult);
                }
                else
                {
                    strRecord = string.Format("{0}     {1}对你发起战斗,{2}你的排名降至{3}位.", strTime, strUserName, strResult, proto.rank1);
                }

            }
        }


        
        m_kRecordList.Add(strRecord);
        return strRecord;

    }

}
