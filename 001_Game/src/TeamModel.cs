/*
 * Keeps the client-side team state: the local player's own team, a paged cache of visible teams,
 * the invite throttle table and the last invite received. The constructor registers handlers with
 * ProtocolMediator for six server messages. Those handlers update the fields, then notify Lua
 * through GameDispatcher, show tips, or open alerts whose buttons send replies through
 * ProtoRequest. m_kMyTeamInfo is changed in place and may also sit inside one page list, so page
 * lookups see its latest data. Apart from InviteOther, the public query methods only read these
 * structures, and JudgeTeam runs the checks before a team challenge.
 */
using System.Collections.Generic;
using Proto;
using Engine;
using UnityEngine;
using System;
using LuaInterface;

public class TeamModel : BaseModel
{
    /// <summary>
    /// This value must stay equal to the page array's length. The constructor sizes the array from
    /// it once, and every page loop runs from 0 to page_All-1.
    /// </summary>
    public int page_All = 11;

    /// <summary>
    /// Each Friend_list message replaces this list with the list it carries.
    /// </summary>
    public List<Proto_p_team_role_info> m_kMemberList;

    /// <summary>
    /// This is never null after construction. A team_id of 0 means the player has no team, which is
    /// the value IsHaveTeam tests.
    /// </summary>
    public Proto_p_team_info m_kMyTeamInfo;

    /// <summary>
    /// Maps a role id to the timestamp of the last invite that InviteOther let through. Nothing in
    /// this class removes entries.
    /// </summary>
    public Dictionary<int, double> m_iHaveInviteId;
    /// <summary>
    /// Page lists are indexed 0 to page_All-1. SetMyTeamInfo places a newly seen own team into
    /// index m_iPage.
    /// </summary>
    public List<Proto_p_team_info>[] m_kTeamPagelist;

    /// <summary>
    /// Each incoming invite overwrites the four invite fields. The alert keeps the team id it read
    /// when it was shown.
    /// </summary>
    public int m_iInviteRoleId;
    public string m_sInviteRoleName;
    public int m_iInviteTeamId;
    public int m_iInviteSceneProtoId;//邀请信息里 场景Proto
    /// <summary>
    /// Starts at 1, and SetMyTeamInfo sets it back to 1 before it adds a new own team.
    /// </summary>
    public int m_iPage;

    public int m_iSelectTypeId;//TeamPanel里TYPE选择  默认为0  队伍列表显示所有队

    public double m_fBroadMsgTime;


	public TeamModel()
	{
        m_kTeamPagelist = new  List<Proto_p_team_info>[page_All];

        for (int i = 0; i < page_All; i++)
        {
            m_kTeamPagelist[i] = new List<Proto_p_team_info>();
            m_kTeamPagelist[i].Clear();
        }

        m_iSelectTypeId = 0;
        m_iPage = 1;

        m_kMemberList = new List<Proto_p_team_role_info>();
        m_kMyTeamInfo = new Proto_p_team_info();

        m_iHaveInviteId = new Dictionary<int, double>();
        m_iHaveInviteId.Clear();

        // Handlers are registered once per instance. Nothing in this class removes them.
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Team_Team_info, OnMyTeamInfo);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Team_Friend_list, OnInviteMemberList);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Team_Create_result, OnCreateTeamResult);

        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Team_Send_invite, OnInviteInfo);

        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Team_Join_result, OnJoinTeamResult);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Team_Cannot_enter_reason, OnCannotEnterGame);
	}
    //清空队伍列表数据
    public void ClearListData()
    {
        // Empties every page but keeps the list objects, so the array slots are never null.
        for (int i = 0; i < page_All; i++)
        {
            m_kTeamPagelist[i].Clear();
        }
    }

    //通过得到队员的id 返回队伍id
    public int TeamIdByRoleId(int roleId)
    {
        // Scans pages in index order and returns the first team whose role list contains the role.
        // Returns 0 when no cached team has it.
        for (int i = 0; i < page_All; i++)
        {
            for (int j = 0; j < m_kTeamPagelist[i].Count; j++)
            {
                for (int k = 0; k < m_kTeamPagelist[i][j].role_list.Count; k++)
                {
                    if (m_kTeamPagelist[i][j].role_list[k].role_id == roleId)
                    {
                        return m_kTeamPagelist[i][j].team_id;
                    }
                }
            }
        }
        return 0;
    }


    //通过得到队员的id 返回队伍中成员的信息
    public Proto_p_team_role_info GetTeamInfoByRoleId(int roleId)
    {
        // Returns the member record held in the page cache itself, or null when no cached team
        // lists the role.
        for (int i = 0; i < page_All; i++)
        {
            for (int j = 0; j < m_kTeamPagelist[i].Count; j++)
            {
                for (int k = 0; k < m_kTeamPagelist[i][j].role_list.Count; k++)
                {
                    if (m_kTeamPagelist[i][j].role_list[k].role_id == roleId)
                    {
                        return m_kTeamPagelist[i][j].role_list[k];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获得队伍成员数量
    /// </summary>
    /// <param name="teamId"></param>
    /// <returns></returns>
    public int TeamMemberSum(int teamId)
    {
        // Counts the roles of the first cached team with that id. It returns 0 both for an unknown
        // team and for a team with an empty role list.
        for (int i = 0; i < page_All; i++)
        {
            for (int j = 0; j < m_kTeamPagelist[i].Count; j++)
            {
                if (m_kTeamPagelist[i][j].team_id == teamId)
                {
                    return m_kTeamPagelist[i][j].role_list.Count;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// 如果自己的队伍里面 有离开的人 return true
    /// </summary>
    public bool IsMemberFire()
    {
        // Looks only at the player's own team and tests for role_status 3, the value the summary
        // describes as a member who left.
        for (int i = 0; i < m_kMyTeamInfo.role_list.Count; i++)
        {
            if (m_kMyTeamInfo.role_list[i].role_status == 3)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsOtherTeamMember(int teamId, int roleId)
    {
        // True only when roleId appears under the team with id teamId in the cached pages. A role
        // in the player's own team counts only if that team is also cached in a page.
        for (int i = 0; i < page_All; i++)
        {
            for (int j = 0; j < m_kTeamPagelist[i].Count; j++)
            {
                if (m_kTeamPagelist[i][j].team_id == teamId)
                {
                    for (int k = 0; k < m_kTeamPagelist[i][j].role_list.Count; k++)
                    {
                        if (m_kTeamPagelist[i][j].role_list[k].role_id == roleId)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 判断是否是队里的成员
    /// </summary>
    public bool IsTeamMember(int roleId)
    {
        // Checks only the player's own team, not the page cache.
        for (int i = 0; i < m_kMyTeamInfo.role_list.Count; i++)
        {
            if (m_kMyTeamInfo.role_list[i].role_id == roleId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断是否为队长
    /// </summary>
    /// <param name="teamId"></param>
    public bool IsTeamLeader(int teamId,int roleId)
    {
        // Two cases are tested in order. If teamId is the player's own team, the result is whether
        // the local role is captain, and roleId is ignored. Otherwise, if roleId is in the own
        // team, the result is whether that role is captain. For example, (0, 42) with 42 as
        // captain gives true, and (99, 0) with 99 as another team gives false.
        if (!teamId.Equals(0) && teamId.Equals(m_kMyTeamInfo.team_id))
        {
            return m_kMyTeamInfo.captain.Equals(DataEntry.roleModel.RoleId);
        }
        else if (!roleId.Equals(0) && IsTeamMember(roleId))
        {
            return m_kMyTeamInfo.captain.Equals(roleId);
        }
        return false;
    }

    /// <summary>
    /// 判断是否有队伍
    /// </summary>
    public bool IsHaveTeam()
    {
        // A team_id of 0 is the "no team" value.
        return m_kMyTeamInfo.team_id != 0 ? true : false;
    }

    /// <summary>
    /// 获得我的状态 
    /// </summary>
    public int GetMyState()
    {
        // Returns the local player's status in the own team, or 0 when the local role is not
        // listed.
        for (int i = 0; i < m_kMyTeamInfo.role_list.Count; i++)
        {
            if (m_kMyTeamInfo.role_list[i].role_id == DataEntry.roleModel.RoleId)
            {
                return m_kMyTeamInfo.role_list[i].role_status;
            }
        }
        return 0;
    }

    /// <summary>
    /// 判断是否发出邀请
    /// </summary>
    public bool InviteOther(int roleId, double timeStamp)
    {
        // Throttle with a 20-unit gap in timeStamp units. An invite at 100 is recorded and returns
        // true. At 115 the gap is 15, so it returns false and the record stays 100. At 121 it
        // returns true and the record becomes 121. A gap of exactly 20 still returns false.
        if (m_iHaveInviteId.ContainsKey(roleId))
        {
            if ((timeStamp - m_iHaveInviteId[roleId]) > 20)
            {
                m_iHaveInviteId[roleId] = timeStamp;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            m_iHaveInviteId[roleId] = timeStamp;
            return true;
        }
    }

    /// <summary>
    /// 判断是邀请人是否可以提出邀请
    /// </summary>
    public bool InviteCheck(int roleId, double timeStamp)
    {
        // Same gap test as InviteOther, but it records nothing, so it can be called to check
        // without using up the window.
        if (m_iHaveInviteId.ContainsKey(roleId))
        {
            return (timeStamp - m_iHaveInviteId[roleId]) > 20 ? true : false;
        }
        else
            return true;
    }
    //=====================接收协议============

    /// <summary>
    /// 邀请组队成员列表
    /// </summary>
    private void OnInviteMemberList(ProtoBase protoData)
    {
        // The handler relies on the mediator passing the matching message type. The cast uses
        // "as", so any other type would give null.
        Proto_S2C_Team_Friend_list info = protoData as Proto_S2C_Team_Friend_list;

        // Clear empties the previous list object before the field is pointed at the message's
        // list. Code still holding the old list sees it empty.
        m_kMemberList.Clear();
        m_kMemberList = info.friend_list;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_SHOW_INVITE_PANEL, info, null, null);

    }

    /// <summary>
    /// 队伍创建成功
    /// </summary>
    private void OnCreateTeamResult(ProtoBase protoData)
    {
        Proto_S2C_Team_Create_result info = protoData as Proto_S2C_Team_Create_result;

        // A team_id of 0 or less is ignored. Only the id is set here, and captain and roles stay
        // as they were.
        if (info.team_id > 0)
        {
            m_kMyTeamInfo.team_id = info.team_id;
            QuickTips.ShowQuickTips("成功创建队伍!",new Color(0, 1, 0));
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_CREATE_TEAM_RESULT, null, null, null);
        }
    }

    /// <summary>
    /// 我的队伍信息
    /// </summary>
    private void OnMyTeamInfo(ProtoBase protoData)
    {
        Proto_S2C_Team_Team_info info = protoData as Proto_S2C_Team_Team_info;
        // State is updated before any event is sent, so listeners read the new team data.
        SetMyTeamInfo(info.team_id, info.captain, info.sceneProto_id, info.role_list);


        // The same event goes to both Lua and C# listeners, and then the main view's team head
        // display is refreshed.
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_UPDATE_MY_TEAM_INFO, null, null, null);
        GameDispatcher.Dispatch(CSharpGameEvent.C2L_UPDATE_MY_TEAM_INFO);
        MainView.Instance.teamHead.ShowHeadInfo(true);
    }

    /// <summary>
    /// 更新队伍信息
    /// </summary>
    private void UpdateMyTeamInfo(int team_id, int captain, int sceneProto_id, List<Proto_p_team_role_info> role_list)
    {
        // The old role list is cleared before it is replaced, so anyone still holding that list
        // sees it empty.
        m_kMyTeamInfo.role_list.Clear();

        m_kMyTeamInfo.team_id = team_id;
        m_kMyTeamInfo.captain = captain;
        m_kMyTeamInfo.sceneProto_id = sceneProto_id;
        m_kMyTeamInfo.role_list = role_list;
    }


    /// <summary>
    /// 设置队伍信息
    /// </summary>
    private void SetMyTeamInfo(int team_id, int captain, int sceneProto_id, List<Proto_p_team_role_info> role_list)
    {
        // A nonzero id means the player is in a team and the cached entry is refreshed or added. A
        // zero id means the player left.
        if (team_id != 0)
        {
            for (int i = 0; i < page_All; i++)
            {
                for (int j = 0; j < m_kTeamPagelist[i].Count; j++)
                {
                    // The match uses the id already held, read before the update. For example, if
                    // team 7 is cached on page 3 and a new roster for team 7 arrives, the object
                    // is removed and added again at the end of page 3.
                    if (m_kTeamPagelist[i][j].team_id == m_kMyTeamInfo.team_id)
                    {
                        m_kTeamPagelist[i].Remove(m_kMyTeamInfo);
                        UpdateMyTeamInfo(team_id, captain, sceneProto_id, role_list);
                        m_kTeamPagelist[i].Add(m_kMyTeamInfo);

                        return;
                    }
                }
            }

            // When the held team is in no page, the team is treated as new. It is put on page 1
            // and the create-team event is sent to Lua.
            m_iPage = 1;
            UpdateMyTeamInfo(team_id, captain, sceneProto_id, role_list);
            m_kTeamPagelist[m_iPage].Add(m_kMyTeamInfo);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_CREATE_TEAM_RESULT, null, null, null);
        }
        else
        {
            // After leaving, if the old team was cached, the whole page cache is wiped, not only
            // this entry, and the leave event is sent. Otherwise the fields are only zeroed and no
            // event fires.
            for (int i = 0; i < page_All; i++)
            {
                for (int j = 0; j < m_kTeamPagelist[i].Count; j++)
                {
                    if (m_kTeamPagelist[i][j].team_id == m_kMyTeamInfo.team_id)
                    {
                        ClearListData();
                        UpdateMyTeamInfo(team_id, captain, sceneProto_id, role_list);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_LEAVE_TEAM_RESULT, null, null, null);
                        return;
                    }
                }
            }
            UpdateMyTeamInfo(team_id, captain, sceneProto_id, role_list);
        }



    }

    /// <summary>
    /// 组队邀请信息
    /// </summary>
    private void OnInviteInfo(ProtoBase protoData)
    {
        Proto_S2C_Team_Send_invite info = protoData as Proto_S2C_Team_Send_invite;
        m_iInviteRoleId = info.role_id;
        m_sInviteRoleName = info.role_name;
        m_iInviteTeamId = info.team_id;
        m_iInviteSceneProtoId = info.sceneProto_id;
        SceneVo sceneVo = DataEntry.sceneModel.GetSceneVo(m_iInviteSceneProtoId);
        string alertString = "";

        // The prompt appears only in a city scene and when the player's level reaches the INVITE
        // function's activeParam. Otherwise the invite fields are stored but the player sees
        // nothing.
        if (DataEntry.roleModel.SceneType == (int)SCENE_TYPE.SCENE_CITY && DataEntry.roleModel.Lv >= DataEntry.funcModel.GetFuncVoByModule((int)FUNCTION_TYPE.INVITE).activeParam)
        {
            // The scene name is used when the invite's scene has a config entry. Otherwise the
            // free-team wording is used.
            if (sceneVo != null)
            {
                alertString = m_sInviteRoleName + "邀请你加入" + sceneVo.name + ",是否加入?";
            }
            else
            {
                alertString = m_sInviteRoleName + "邀请你加入自由组队，是否加入?";
            }

            // Both callback parameters are the team id, boxed as object, so OnAcceptFunc and
            // OnRefuseFunc can unbox it to int.
            AlertManager.GetInstance().ShowAlertWithTwoButton(alertString, false, OnAcceptFunc, OnRefuseFunc, m_iInviteTeamId, m_iInviteTeamId, "是", "否");
        }


    }

    /// <summary>
    /// 同意进入队伍
    /// </summary>
    private void OnAcceptFunc(object param)
    {
        // The parameter must be a boxed int. The reply code is 1 for accept and 0 for refuse.
        int team_id = (int)param;
        ProtoRequest.On_C2S_Team_Invite_response(team_id, 1);
    }

    /// <summary>
    /// 拒绝入队
    /// </summary>
    private void OnRefuseFunc(object param)
    {
        // A null parameter sends no reply.
        if (param == null) return;

        int team_id = (int)param;

        ProtoRequest.On_C2S_Team_Invite_response(team_id, 0);
    }

    /// <summary>
    /// 加入队伍成功
    /// </summary>
    private void OnJoinTeamResult(ProtoBase protoData)
    {
        Proto_S2C_Team_Join_result info = protoData as Proto_S2C_Team_Join_result;

        // Only result 1 shows the tip and sends the event. Any other result is ignored here.
        if (info.result == 1)
        {
            QuickTips.ShowQuickTips("成功加入队伍!", new Color(0, 1, 0));//通知界面
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_JOIN_TEAM_RESULT, null, null, null);
        }
    }

    /// <summary>
    /// 弹出不能进入游戏界面
    /// </summary>
    private void OnCannotEnterGame(ProtoBase protoData)
    {
        Proto_S2C_Team_Cannot_enter_reason info = protoData as Proto_S2C_Team_Cannot_enter_reason;

        // An empty error list opens no alert.
        if (info.error_list.Count > 0)
        {
            string[] TipsContent = new string[info.error_list.Count];
            string errorCodeReason = "";
            string memberName = "";
            string TipsComplete = "";

            for (int i = 0; i < info.error_list.Count; i++)
            {
                int role_id = info.error_list[i].role_id;
                int errorCode = info.error_list[i].error_code;
                // Both strings are reset for each entry. An error code other than 1 to 4 leaves
                // the reason empty.
                errorCodeReason = "";
                memberName = "";
                //errorCode1:体力不足 2:PVE场传送进副本失败（活动副本没开） 3:进副本失败（再次确认活动副本是否开启还有剩余次数） 4:没有队伍不能进
                if (errorCode == 1)
                {
                    errorCodeReason = "体力不足";
                }
                else if (errorCode == 2)
                {
                    errorCodeReason = "未开启该场景";
                }
                else if (errorCode == 3)
                {
                    errorCodeReason = "进副本失败";
                }
                else if (errorCode == 4)
                {
                    errorCodeReason = "没有队伍";
                }

                // The name comes only from the own team, and the last match wins. If the role is
                // not listed, the name stays empty.
                for (int f = 0; f < m_kMyTeamInfo.role_list.Count; f++)
                {
                    if (m_kMyTeamInfo.role_list[f].role_id == role_id)
                    {
                        memberName = m_kMyTeamInfo.role_list[f].role_name;
                    }
                }
                TipsContent[i] = "队员" + memberName + "由于" + errorCodeReason + "不能加入?";
            }

            // Each line is followed by "@", including the last one. Two errors give
            // "line1@line2@", which then goes through UtilsForLua.Replace before it is shown.
            for (int j = 0; j < info.error_list.Count; j++)
            {
                TipsComplete += TipsContent[j] + "@";
            }

            string ShowContent = UtilsForLua.Replace(TipsComplete);
            // The first button calls OnEnterFunc. The second button has no callback.
            AlertManager.GetInstance().ShowAlertWithTwoButton(ShowContent, false, OnEnterFunc, null, null, null, "是", "否");
        }

    }

    /// <summary>
    /// 继续进入游戏
    /// </summary>
    private void OnEnterFunc(object param = null)
    {
        // Asks the server to continue entering. The alert parameter is not used.
        ProtoRequest.On_C2S_Team_Continue_Enter_game();
    }

    ////=============================UI调用===============================================


    /// <summary>
    /// 自由组队
    /// </summary>
    public void JudgeTeam(int sceneID)
    {
        //没有队伍
        if (!IsHaveTeam())
        {
            // With no team, the prompt is shown, and its confirm callback only writes a debug log.
            string strTips = "您当前没有队伍，不能进行组队挑战，是否前往组队";//提示字符串

            //匿名函数
            AlertManager.ALERT_CALLBACK callBack = (object param) =>
            {

                Debug.Log("去租对了");
            };

            AlertManager.GetInstance().ShowAlertWithTwoButton(strTips, false, callBack, null, null, null, "是", "否");
        }

        //有队伍
        if (IsHaveTeam())
        {
            // This is a separate check rather than an else. Only the captain goes through the
            // entry checks.
            if (DataEntry.teamModel.m_kMyTeamInfo.captain == DataEntry.roleModel.RoleId)
            {
                //如果体力不足提示购买体力
                if (DataEntry.roleModel.GetMoneyValue((int)USER_VALUE_TYPE.VIGOUR) < DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling)
                {
                    // When the captain's vigour is below the level's vitCeiling, the vigour flow
                    // runs and the method stops.
                    DataEntry.vigourModel.JudgeVigour();
                    return;
                }

                string strTips = "";

                //判断副本是否挑战次数花完
                if (DataEntry.sceneModel.GetSceneVo(sceneID).challenge_times == DataEntry.stageModel.hasChangedTime(sceneID))
                {
                    // Stops when the count of used challenges equals the scene's challenge_times.
                    AlertManager.GetInstance().ShowAlertWithOneButton("今天挑战次数用完，明天再来", false, null, null,"确定");
                    return;
                }

                //检查队员进入副本等级
                for (int i = 0; i < m_kMyTeamInfo.role_list.Count; i++)
                {
                    // Every member is checked, but only the last under-level name is kept. For
                    // example, if members B and C are both below enterlv, the message names only
                    // C.
                    if (m_kMyTeamInfo.role_list[i].role_lv < DataEntry.sceneModel.GetSceneVo(sceneID).enterlv)
                    {
                        strTips = m_kMyTeamInfo.role_list[i].role_name;
                    }
                }

                if (!strTips.Equals(""))
                {
                    string str = "队伍玩家" + strTips + "等级不足，无法进入挑战副本";
                    AlertManager.GetInstance().ShowAlertWithOneButton(str, false, null, null,"确定");
                    return;
                }
                 
                //判断副本是否开启
                if (!DataEntry.stageModel.IsSceneOpen(sceneID))
                {
                    // This check runs last, after the vigour, challenge count and level checks.
                    AlertManager.GetInstance().ShowAlertWithOneButton("副本尚未开启", false, null, null, "确定");
                    return;
                }
            }
            else//不是队长
            {
                // Non-captains get this notice and no other check runs.
                AlertManager.GetInstance().ShowAlertWithOneButton("只有队长才可以进行组队挑战", false, null, null, "确定");
            }

        }
    }

}
