/*
 * Holds the client's copies of the friend list, friend applications, suggestions, search results,
 * contacts, mail and three vigour id lists. Server messages fill them through handlers that the
 * constructor registers. Each handler swaps in or edits its list, recomputes a red-tip flag, and
 * dispatches events so Lua panels refresh. The four tip flags feed SetReminder, which turns the
 * main-view reminder for id 11016 on if any flag is set. While m_bNeedRequestFrd is set, a vigour
 * update chains into a friend-list request, and the friend-list reply clears that flag.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using UnityEngine;
using SPacket;

public class FriendModel : BaseModel
{   
    /// <summary>
    /// Fixed slot count for m_othersInfo; Clean and GetOthersInfo both walk every slot.
    /// </summary>
    public static readonly int STRANGER_SUM = 20;

    /// <summary>
    /// Slots may hold null; GetOthersInfo skips null slots and returns the first whose roleId
    /// matches, or null.
    /// </summary>
    public Proto_S2C_Role_RetRoleInfo[] m_othersInfo = new Proto_S2C_Role_RetRoleInfo [STRANGER_SUM];
    public bool m_bFrdComPanel = false;
    public bool m_bRedTipsFrd = false;
    public bool m_bRedTipsAddFrd = false;
    public bool m_bRedTipsStronger = false;
    public bool m_bRedTipsMail = false;

    public List<Proto_p_friend_info> m_strongerList;
    public List<Proto_p_friend_info> m_suggestList;// 好友推荐列表
    public List<Proto_p_friend_info> m_friendList;// 好友列表
    public List<Proto_p_friend_info> m_applyFriendList;// 请求添加为好友
    public List<Proto_p_mail_info>   m_mailList;// 邮件列表
    
    public List<int>                 m_iGiveVigourList;
    public List<int>                 m_iGotVigourList;
    public List<int>                 m_iGetVigourList;

    public List<Proto_p_role_brief_info>                 m_strongerInfo;

    /// <summary>
    /// OnVigourListUpdate reads this to decide whether to request the friend list;
    /// OnFriendListUpdate resets it to false.
    /// </summary>
    public bool                      m_bNeedRequestFrd;

    /// <summary>
    /// Registers one handler per server message id. The handlers call Clear on the lists created
    /// below, so those lists must exist before the first message is delivered.
    /// </summary>
    public FriendModel()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Friend_Get_friend_list, OnFriendListUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Friend_Get_vigour_info, OnVigourListUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Friend_Notice_del_friend, OnDeleteFriend);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Friend_Notice_add_friend, OnAddFriend);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Chat_Ret_contrct, OnContact);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Friend_Get_friend_apply_list, OnFriendApplyListUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Friend_Notice_apply_friend, OnFriendApply);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Friend_Search_friend, OnFriendSearch);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Friend_Suggest_friend, OnFriendSuggestListUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Mail_Get_list, OnMailListUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Mail_Notice_new_mail, OnNewMail);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_RetRoleInfo, OnOthersInfo);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_RetRoleInfoList, OnOthersInfoList);


        m_strongerList = new List<Proto_p_friend_info>();
        m_suggestList = new List<Proto_p_friend_info>();
        m_friendList = new List<Proto_p_friend_info>();
        m_applyFriendList = new List<Proto_p_friend_info>();
        m_mailList = new List<Proto_p_mail_info>();
        m_iGiveVigourList = new List<int>();
        m_iGotVigourList = new List<int>();
        m_iGetVigourList = new List<int>();
        m_strongerInfo = new List<Proto_p_role_brief_info>();
    }

    /// <summary>
    /// The flags are cleared before SetReminder so the event it sends is the off event. Then every
    /// list except m_suggestList is emptied and each m_othersInfo slot is nulled.
    /// </summary>
    public void Clean()
    {
        m_bRedTipsFrd = false;
        m_bRedTipsAddFrd = false;
        m_bRedTipsStronger = false;
        m_bRedTipsMail = false;
        SetReminder();

        m_strongerList.Clear();
        m_friendList.Clear();
        m_applyFriendList.Clear();
        m_mailList.Clear();
        m_iGiveVigourList.Clear();
        m_iGotVigourList.Clear();
        m_iGetVigourList.Clear();
        m_strongerInfo.Clear();
        for (int i = 0; i < m_othersInfo.Length; ++i)
		{
            m_othersInfo[i] = null;
		}
    }

    public Proto_S2C_Role_RetRoleInfo GetOthersInfo(int roleId)
    {
        for (int i = 0; i < m_othersInfo.Length; ++i)
        {
            if (m_othersInfo[i] != null && roleId == m_othersInfo[i].roleId)
            {
                return m_othersInfo[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Linear scan returning the first friend with this roleId, or null. OnDeleteFriend uses it to
    /// find the entry to remove.
    /// </summary>
    public Proto_p_friend_info GetFriendInfo(int roleId)
    {
        for (int i = 0; i < m_friendList.Count; ++i)
        {
            if (roleId == m_friendList[i].roleId )
            {
                return m_friendList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Searches m_strongerInfo. OnContact and OnOthersInfoList both replace that list, so the
    /// result reflects whichever reply came last.
    /// </summary>
    public Proto_p_role_brief_info GetContact(int roleId)
    {
        for (int i = 0; i < m_strongerInfo.Count; ++i)
        {
            if (roleId == m_strongerInfo[i].roleId)
            {
                return m_strongerInfo[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The friend tip is on when some role id in the got list is absent from the get list and still
    /// belongs to a current friend. Example: got [5,7], get [5] and a friend with roleId 7 gives
    /// true at 7. If no friend has roleId 7, the loop ends and the flag is set to false.
    /// </summary>
    public void SetRedTipsFrd()
    {
        // Goes straight to false when there are no friends, the got list is empty, or the get list
        // holds exactly 10 entries. This branch sets the flag without calling SetReminder.
        if (m_friendList.Count == 0 || m_iGotVigourList.Count == 0 || m_iGetVigourList.Count == 10)
        {
            m_bRedTipsFrd = false;
        }
        else
        {
            for (int i = 0; i < m_iGotVigourList.Count; ++i)
            {
                if(m_iGetVigourList.Contains(m_iGotVigourList[i]))
                {

                }
                else
                {
                    for (int j = 0; j < m_friendList.Count; ++j)
                    {
                        if(m_friendList[j].roleId == m_iGotVigourList[i])
                        {
                            // Returns at the first qualifying id, so later ids are not checked.
                            m_bRedTipsFrd = true;
                            SetReminder();
                            return;
                        }
                    }
                }
            }
            m_bRedTipsFrd = false;
            SetReminder();
        }
    }

    /// <summary>
    /// Removes every application from roleId, then sets the application tip from whether any
    /// applications remain.
    /// </summary>
    public void DeleteFriendApply(int roleId)
    {
        for (int i = 0; i < m_applyFriendList.Count; ++i)
        {
            if (roleId == m_applyFriendList[i].roleId)
            {
                // The post-decrement steps i back so the element shifted into slot i is examined
                // on the next pass instead of being skipped.
                m_applyFriendList.RemoveAt(i--);
            }
        }
        if (m_applyFriendList.Count == 0)
        {
            m_bRedTipsAddFrd = false;
        }
        else
        {
            m_bRedTipsAddFrd = true;
        }
        SetReminder();
    }

    /// <summary>
    /// Removes mail matching mailId; the mail tip is not recomputed here.
    /// </summary>
    public void DeleteMail(int mailId)
    {
        for (int i = 0; i < m_mailList.Count; ++i)
        {
            if (mailId == m_mailList[i].mailId)
            {
                m_mailList.Remove(m_mailList[i]);
            }
        }
    }

    /// <summary>
    /// Marks matching mail as read (isread = 1), then recomputes the mail tip, which turns off once
    /// no mail has isread 0.
    /// </summary>
    public void SetMailHaveRead(int mailId)
    {
        for (int i = 0; i < m_mailList.Count; ++i)
        {
            if (mailId == m_mailList[i].mailId)
            {
                m_mailList[i].isread = 1;
            }
        }
        SetRedTipsMail();
    }

    /// <summary>
    /// Sets isgot on matching mail only; no tip or event follows.
    /// </summary>
    public void SetMailHaveGet(int mailId)
    {
        for (int i = 0; i < m_mailList.Count; ++i)
        {
            if (mailId == m_mailList[i].mailId)
            {
                m_mailList[i].isgot = 1;
            }
        }
    }

    /// <summary>
    /// The mail tip is on if any mail still has isread equal to 0; mails with isread [1,0,1] stop
    /// at the second entry and set true. The panel red-tip event and the reminder are sent in both
    /// outcomes.
    /// </summary>
    public void SetRedTipsMail()
    {
        for (int i = 0; i < m_mailList.Count; ++i)
        {
            if(m_mailList[i].isread == 0)
            {
                m_bRedTipsMail = true;
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);
                SetReminder();
                return;
            }
        }
        m_bRedTipsMail = false;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);
        SetReminder();
    }

    /// <summary>
    /// Adopts the server's list object as m_friendList instead of copying into the old one; Clear
    /// empties the previous list object first. The tip is recomputed after the swap so it checks
    /// the new friends, then Lua is told about both the list and the tips.
    /// </summary>
    private void OnFriendListUpdate(ProtoBase protoData)
    {
        Proto_S2C_Friend_Get_friend_list protoMsg =  protoData as Proto_S2C_Friend_Get_friend_list;
        m_friendList.Clear();
        m_friendList = protoMsg.friendList;
        SetRedTipsFrd();
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIEND_LIST_UPDATE, null, null, null);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);
        m_bNeedRequestFrd = false;
    }

    /// <summary>
    /// Replaces the give, got and get lists with the message's lists and recomputes the friend tip
    /// from them.
    /// </summary>
    private void OnVigourListUpdate(ProtoBase protoData)
    {
        Proto_S2C_Friend_Get_vigour_info protoMsg = protoData as Proto_S2C_Friend_Get_vigour_info;
        m_iGiveVigourList.Clear();
        m_iGiveVigourList = protoMsg.give;
        m_iGotVigourList.Clear();
        m_iGotVigourList = protoMsg.got;
        m_iGetVigourList.Clear();
        m_iGetVigourList = protoMsg.get;
        SetRedTipsFrd();
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);
        // While a friend list is still needed, the request goes out instead of the vigour event.
        // Its reply runs OnFriendListUpdate, which recomputes tips against the fresh friends and
        // clears the flag.
        if (m_bNeedRequestFrd)
        {
            ProtoRequest.ReqFrdList();
        }
        else
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_VIGOUR_LIST_UPDATE, null, null, null);
        }
    }

    /// <summary>
    /// Removes the named friend if present and recomputes the tip, so that friend's vigour no
    /// longer counts. The notice itself is passed to Lua.
    /// </summary>
    private void OnDeleteFriend(ProtoBase protoData)
    {
        Proto_S2C_Friend_Notice_del_friend userData = protoData as Proto_S2C_Friend_Notice_del_friend;
        if (userData != null)
        {
            Proto_p_friend_info frd = GetFriendInfo(userData.roleId);
            if (frd != null)
                m_friendList.Remove(frd);
            SetRedTipsFrd();
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_DELETE_FRIEND, userData, null, null);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);
        }
    }

    private void OnAddFriend(ProtoBase protoData)
    {
        Proto_S2C_Friend_Notice_add_friend userData = protoData as Proto_S2C_Friend_Notice_add_friend;
        if (userData != null)
        {
            // Skips the add when Contains already finds the entry, so a repeated notice does not
            // duplicate it.
            if (!m_friendList.Contains(userData.friend))
                m_friendList.Add(userData.friend);
            SetRedTipsFrd();
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ADD_NEW_FRIEND, userData, null, null);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);
        }
    }

    /// <summary>
    /// Replaces the application list and sets its tip from whether the new list is non-empty.
    /// SetReminder runs even when the cast yields null.
    /// </summary>
    private void OnFriendApplyListUpdate(ProtoBase protoData)
    {
        Proto_S2C_Friend_Get_friend_apply_list protoMsg = protoData as Proto_S2C_Friend_Get_friend_apply_list;
        if (protoMsg != null)
        {
            m_applyFriendList.Clear();
            m_applyFriendList = protoMsg.friendApplyList;
            m_bRedTipsAddFrd = protoMsg.friendApplyList.Count > 0;
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIEND_APPLY_LIST_UPDATE, null, null, null);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);
        }
        SetReminder();
    }

    /// <summary>
    /// Appends without checking for an existing application from the same role; DeleteFriendApply
    /// later removes all of them at once.
    /// </summary>
    private void OnFriendApply(ProtoBase protoData)
    {
        Proto_S2C_Friend_Notice_apply_friend userData = protoData as Proto_S2C_Friend_Notice_apply_friend;
        if (userData != null)
        {
            m_applyFriendList.Add(userData.friend);
            m_bRedTipsAddFrd = true;
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIEND_APPLY, userData, null, null);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);

			// The pop-up tip is shown only when IsFuncActive(11016) holds, meaning that function's
			// level condition is met.
			if(DataEntry.funcModel.IsFuncActive(11016))
			{
				MainView.GetInstance().MessageTip.ShowFriendTip();
			}
        }
        SetReminder();
    }

    /// <summary>
    /// Search results replace m_strongerList; no tip changes.
    /// </summary>
    private void OnFriendSearch(ProtoBase protoData)
    {
        Proto_S2C_Friend_Search_friend protoMsg = protoData as Proto_S2C_Friend_Search_friend;
        m_strongerList.Clear();
        m_strongerList = protoMsg.friendList;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIEND_SEARCH, null, null, null);
    }

    /// <summary>
    /// Suggestions replace m_suggestList, and the whole message is handed to Lua.
    /// </summary>
    private void OnFriendSuggestListUpdate(ProtoBase protoData)
    {
        Proto_S2C_Friend_Suggest_friend protoMsg = protoData as Proto_S2C_Friend_Suggest_friend;
        m_suggestList.Clear();
        m_suggestList = protoMsg.friendList;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIEND_SUGGEST_LIST_UPDATE, protoMsg, null, null);
    }

    /// <summary>
    /// Replaces the mail list and recomputes the mail tip from its isread values before notifying
    /// Lua.
    /// </summary>
    private void OnMailListUpdate(ProtoBase protoData)
    {
        Proto_S2C_Mail_Get_list protoMsg = protoData as Proto_S2C_Mail_Get_list;
        m_mailList.Clear();
        m_mailList = protoMsg.list;
        SetRedTipsMail();
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_MAIL_LIST_UPDATE, null, null, null);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_FRIENDPANEL_REDTIPS, null, null, null);
    }

    /// <summary>
    /// The contact reply replaces m_strongerInfo, the list that GetContact searches.
    /// </summary>
    private void OnContact(ProtoBase protoData)
    {
        Proto_S2C_Chat_Ret_contrct protoMsg = protoData as Proto_S2C_Chat_Ret_contrct;
        m_strongerInfo.Clear();
        m_strongerInfo = protoMsg.brief_info;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_CONTACT_UPDATE, null, null, null);
    }
    
    /// <summary>
    /// A non-null mail is appended and the mail tip recomputed. The mail pop-up and
    /// MailMessageState are set whatever the mail field held.
    /// </summary>
    private void OnNewMail(ProtoBase protoData)
    {
        Proto_p_mail_info userData = (protoData as Proto_S2C_Mail_Notice_new_mail).mail;
        if (userData != null)
        {
            m_mailList.Add(userData);
            SetRedTipsMail();
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_NEW_MAIL_UPDATE, null, null, null);
        }
		if (MainView.GetInstance ().MessageTip != null) {
			MainView.GetInstance ().MessageTip.ShowMailTip ();
		}
		DataEntry.messageTipModel.MailMessageState = true;
    }
    

    /// <summary>
    /// Only forwards the single role info to Lua; m_othersInfo is not filled here.
    /// </summary>
    private void OnOthersInfo(ProtoBase protoData)
    {
        Proto_S2C_Role_RetRoleInfo userData = protoData as Proto_S2C_Role_RetRoleInfo;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_OTHER_ROLE_INFO, userData, null, null);
    }

    /// <summary>
    /// Replaces m_strongerInfo with the brief info list and raises the same Lua event as
    /// OnOthersInfo, without a payload.
    /// </summary>
    private void OnOthersInfoList(ProtoBase protoData)
    {
        Proto_S2C_Role_RetRoleInfoList userData = protoData as Proto_S2C_Role_RetRoleInfoList;
        m_strongerInfo.Clear();
        m_strongerInfo = userData.roleBriefInfo;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_OTHER_ROLE_INFO, null, null, null);
    }

    /// <summary>
    /// Sends reminder-off only when all four tip flags are false; any single true flag sends
    /// reminder-on. Both events carry 11016.
    /// </summary>
    private void SetReminder()
    {
        if (!m_bRedTipsFrd && !m_bRedTipsAddFrd && !m_bRedTipsStronger && !m_bRedTipsMail)
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_OFF, 11016);
        else
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11016);
    }

}
