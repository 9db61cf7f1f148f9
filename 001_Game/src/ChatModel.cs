/*
 * Keeps the client's chat history and reacts to chat traffic. The constructor subscribes to server
 * protocol messages and one Lua event; each handler stores the message in a newest-first linked
 * list capped at 30 entries, per channel or per private partner, sets a new-message flag and
 * dispatches a C2C event so views can refresh. Voice messages tie a text entry to an ID through
 * VoiceIDMap, and channel voice IDs are queued so OnVoiceDataArrive plays the audio once it is
 * saved. OnChatMsgClick and OnHeadClick turn clicked link or avatar parameters into requests, tips
 * or menus.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;

public class ChatModel
{
    /// <summary>
    /// 服务器定义的聊天消息结构体类型（用于标记当前聊天消息的目的地）
    /// </summary>
    public const int MSG_TYPE_ALL = -1;
    /// <summary>
    /// These values are compared with channel_type and also key HaveNewNonPrivateMsg; MSG_TYPE_ALL
    /// has no case in the switch and only keys the flag for AllMsgList.
    /// </summary>
    public const int MSG_TYPE_WORLD = 1;
    public const int MSG_TYPE_GUILD = 2;
    public const int MSG_TYPE_TEAM = 3;
    public const int MSG_TYPE_NEW_TEAM = 5;
    public const int MSG_TYPE_SYSTEM = 6;
    /// <summary>
    /// 缓存的聊天消息条数个数
    /// </summary>
    public static readonly int NON_PRIVATE_CHAT_MSG_LIMIT  = 30;
    /// <summary>
    /// Each list, per channel and per private partner, holds at most this many messages, trimmed
    /// from the oldest end.
    /// </summary>
    public static readonly int PRIVATE_CHAT_MSG_LIMIT = 30;
    public static readonly int PRIVATE_CHAT_TARGET_LIMIT = 5;
    public static readonly float MSG_REARRANGE_FREQ = 0.25f;
    /// <summary>
    /// 全体聊天消息
    /// </summary>
    public LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info> AllMsgList;
    /// <summary>
    /// 世界聊天消息
    /// </summary>
    public LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info> WorldMsgList;
    /// <summary>
    /// 队伍聊天消息
    /// </summary>
    public LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info> TeamMsgList;
    /// <summary>
    /// 公会聊天消息
    /// </summary>
    public LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info> GuildMsgList;
    /// <summary>
    /// 娱乐聊天消息
    /// </summary>
    public LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info> TeamBroadMsgList;
    /// <summary>
    /// 系统消息
    /// </summary>
    public LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info> SystemMsgList;
    /// <summary>
    /// 非私聊消息有新消息记录
    /// </summary>
    public Dictionary<int, bool> HaveNewNonPrivateMsg;
    /// <summary>
    /// 私聊消息接收列表
    /// </summary>
    public Dictionary<int, LinkedList<Proto_S2C_Chat_Broadcast_private_chat_info>> PrivateMsgList;
    /// <summary>
    /// 私聊目标ID和对应名字的映射（key=RoleID,value=对应的RoleName）
    /// </summary>
    public Dictionary<int, string> ChattingTargetIDToNameMap;
    /// <summary>
    /// 私聊消息有新消息
    /// </summary>
    public Dictionary<int, bool> HaveNewPrivateMsg;
    /// <summary>
    /// 当前私聊对象列表
    /// </summary>
    public LinkedList<int> CurrentChatTargets;
    /// <summary>
    /// 消息ID列表
    /// </summary>
    public Dictionary<ProtoBase, uint> VoiceIDMap;
    /// <summary>
    /// 是否已经在打开聊天界面
    /// </summary>
    public bool ChatPanelOpened = false;

    /// <summary>
    /// Set true whenever a chat-log reply arrives, even an empty one; nothing in this class resets
    /// it.
    /// </summary>
    public bool privateMsgback = false;
    /// <summary>
    /// 到达后立即播放的语音
    /// </summary>
    private List<uint> m_PlayOnArrive;

    /// <summary>
    /// Allocates every list and seeds the six channel flags to false before registering the
    /// handlers that read and write these collections.
    /// </summary>
    public ChatModel()
    {
        AllMsgList = new LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info>();
        WorldMsgList = new LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info>();
        TeamMsgList = new LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info>();
        GuildMsgList = new LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info>();
		TeamBroadMsgList = new LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info>();
        SystemMsgList = new LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info>();
        HaveNewNonPrivateMsg = new Dictionary<int, bool>();
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_ALL, false);
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_WORLD, false);
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_TEAM, false);
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_GUILD, false);
		HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_NEW_TEAM, false);
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_SYSTEM, false);
        // The argument is only an initial capacity; the number of private chat partners is not
        // capped by it.
        PrivateMsgList = new Dictionary<int, LinkedList<Proto_S2C_Chat_Broadcast_private_chat_info>>(ChatModel.PRIVATE_CHAT_TARGET_LIMIT+1);
        ChattingTargetIDToNameMap = new Dictionary<int, string>();
        HaveNewPrivateMsg = new Dictionary<int, bool>();
        CurrentChatTargets = new LinkedList<int>();
        VoiceIDMap = new Dictionary<ProtoBase, uint>();
        m_PlayOnArrive = new List<uint>();

        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Chat_Broadcast_channel_chat_info, OnBroadcastMessageArrive);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Chat_Broadcast_private_chat_info, OnBroadcastPrivateMessageArrive);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Chat_Send_voice_msg, OnVoiceDataArrive);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.L2C_CHAT_NONPRIVATE_MESSAGE,OnNonPrivateMsgArriveFromLua);
		
		ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Chat_Send_chat_logger, OnChatLogger);
		ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Chat_Ret_clear_chat_logger, OnClearChatLogger);
    }

    /// <summary>
    /// Empties the stored conversation with recvId on the DataEntry.chatModel instance, keeping its
    /// key, and dispatches the target ID even when no conversation was stored.
    /// </summary>
    private void OnClearChatLogger(ProtoBase protoData)
    {
        Proto_S2C_Chat_Ret_clear_chat_logger protoClear = protoData as Proto_S2C_Chat_Ret_clear_chat_logger;
        int targetId = protoClear.recvId;
        if (DataEntry.chatModel.PrivateMsgList.ContainsKey(targetId))
        {
            DataEntry.chatModel.PrivateMsgList[targetId].Clear();
        }
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_DELETE_LASTEST_CHAT_LOGGER, targetId);
    }

    /// <summary>
    /// Replaces a stored conversation with history from the server. The history is filed under the
    /// player currently targeted in messageTipModel.chatParam, not under an ID from the reply, so
    /// it lands under whichever target is current when it arrives. An empty list changes nothing
    /// but privateMsgback.
    /// </summary>
    private void OnChatLogger(ProtoBase protoData)
    {
        Proto_S2C_Chat_Send_chat_logger protoLogger = protoData as Proto_S2C_Chat_Send_chat_logger;
        privateMsgback = true;
        if (protoLogger.logger_list.Count > 0)
        {
            int targetId = DataEntry.messageTipModel.chatParam.TargetPlayerId;
            if(PrivateMsgList.ContainsKey(targetId))
                if(PrivateMsgList[targetId]!=null)
                    PrivateMsgList[targetId].Clear();
            // Each log entry is copied into a private-chat proto so history and live messages
            // share one type; AddLast keeps the server's order, whereas live messages are
            // prepended with AddFirst.
            LinkedList<Proto_S2C_Chat_Broadcast_private_chat_info> protoes = new LinkedList<Proto_S2C_Chat_Broadcast_private_chat_info>();
            for (int i = 0; i < protoLogger.logger_list.Count; i++)
            {
                Proto_S2C_Chat_Broadcast_private_chat_info p = new Proto_S2C_Chat_Broadcast_private_chat_info();
                if (protoLogger.logger_list[i].voice_id != 0)
                {
                    // Voice entries get the same link markup as live messages; the href value
                    // "sound,<voice id>" holds the action name and parameter that OnChatMsgClick's
                    // "sound" branch reads.
                    p.msg_content = "<a href=sound," + protoLogger.logger_list[i].voice_id.ToString() + "><color>[yy" + protoLogger.logger_list[i].msg_content + "</color></a>";
                }
                else
                {
                    p.msg_content = protoLogger.logger_list[i].msg_content;
                }
                p.send_roleid = protoLogger.logger_list[i].send_roleid;
                p.send_role_name = protoLogger.logger_list[i].send_role_name;
                p.send_role_viplv = protoLogger.logger_list[i].send_role_viplv;
                p.send_proto_id = protoLogger.logger_list[i].send_proto_id;
                p.voice_id = protoLogger.logger_list[i].voice_id;
                p.time = protoLogger.logger_list[i].time;
                protoes.AddLast(p);
            }
            if (!PrivateMsgList.ContainsKey(targetId))
            {
                PrivateMsgList.Add(targetId, protoes);
            }
            else
            {
                PrivateMsgList[targetId] = protoes;
            }
            GameDispatcher.Dispatch(CSharpGameEvent.C2C_LASTEST_CHAT_LOGGER, targetId);
        }
    }

    /// <summary>
    /// Stores one channel message in AllMsgList and in its channel's list, newest first. A voice
    /// message is recorded in VoiceIDMap and queued for playback before its text is wrapped in
    /// sound link markup; VoiceIDMap.Add throws if the same message object arrives twice.
    /// </summary>
    private void OnBroadcastMessageArrive(ProtoBase protocalData)
    {
        Proto_S2C_Chat_Broadcast_channel_chat_info infoData = protocalData as Proto_S2C_Chat_Broadcast_channel_chat_info;
        if (infoData.voice_id != 0)
        {
            VoiceIDMap.Add(protocalData, (uint)infoData.voice_id);
            m_PlayOnArrive.Add((uint) infoData.voice_id);
            infoData.msg_content = "<a href=sound," + infoData.voice_id.ToString() + "><color>[yy" + infoData.msg_content + "</color></a>";
        }
        AllMsgList.AddFirst(infoData);
        // Example: with 30 entries, the 31st AddFirst makes Count 31, so the oldest is removed and
        // Count returns to 30.
        if (AllMsgList.Count > NON_PRIVATE_CHAT_MSG_LIMIT)
        {
            AllMsgList.RemoveLast();
            HaveNewNonPrivateMsg[ChatModel.MSG_TYPE_ALL] = true;
        }
        int msgType = infoData.channel_type;
        switch (msgType)
        {
            case ChatModel.MSG_TYPE_WORLD:
                WorldMsgList.AddFirst(infoData);
                if (WorldMsgList.Count > NON_PRIVATE_CHAT_MSG_LIMIT)
                {
                    // Before the oldest message is dropped, its voice ID leaves the play queue and
                    // VoiceIDMap, so a later download of that voice no longer plays on arrival.
                    Proto_S2C_Chat_Broadcast_channel_chat_info temp = WorldMsgList.Last.Value;
                    if (temp.voice_id != 0)
                    {
                        m_PlayOnArrive.Remove(VoiceIDMap[temp]);
                        VoiceIDMap.Remove(temp);
                    }
                    WorldMsgList.RemoveLast();
                }
                HaveNewNonPrivateMsg[ChatModel.MSG_TYPE_WORLD] = true;
                break;
            case ChatModel.MSG_TYPE_TEAM:
                TeamMsgList.AddFirst(infoData);
                if (TeamMsgList.Count > NON_PRIVATE_CHAT_MSG_LIMIT)
                {
                    Proto_S2C_Chat_Broadcast_channel_chat_info temp = TeamMsgList.Last.Value;
                    if (temp.voice_id != 0)
                    {
                        m_PlayOnArrive.Remove(VoiceIDMap[temp]);
                        VoiceIDMap.Remove(temp);
                    }
                    TeamMsgList.RemoveLast();
                }
                HaveNewNonPrivateMsg[ChatModel.MSG_TYPE_TEAM] = true;
                break;
            case ChatModel.MSG_TYPE_GUILD:
                GuildMsgList.AddFirst(infoData);
                if (GuildMsgList.Count > NON_PRIVATE_CHAT_MSG_LIMIT)
                {
                    Proto_S2C_Chat_Broadcast_channel_chat_info temp = GuildMsgList.Last.Value;
                    if (temp.voice_id != 0)
                    {
                        m_PlayOnArrive.Remove(VoiceIDMap[temp]);
                        VoiceIDMap.Remove(temp);
                    }
                    GuildMsgList.RemoveLast();
                }
                HaveNewNonPrivateMsg[ChatModel.MSG_TYPE_GUILD] = true;
                break;
			case ChatModel.MSG_TYPE_NEW_TEAM:
				TeamBroadMsgList.AddFirst(infoData);
				if(TeamBroadMsgList.Count > NON_PRIVATE_CHAT_MSG_LIMIT)
                {
                    Proto_S2C_Chat_Broadcast_channel_chat_info temp = TeamBroadMsgList.Last.Value;
                    if (temp.voice_id != 0)
                    {
                        m_PlayOnArrive.Remove(VoiceIDMap[temp]);
                        VoiceIDMap.Remove(temp);
                    }
                    TeamBroadMsgList.RemoveLast();
                }
                HaveNewNonPrivateMsg[ChatModel.MSG_TYPE_NEW_TEAM] = true;
				break;
            case ChatModel.MSG_TYPE_SYSTEM:
                SystemMsgList.AddFirst(infoData);
                if (SystemMsgList.Count > NON_PRIVATE_CHAT_MSG_LIMIT)
                {
                    Proto_S2C_Chat_Broadcast_channel_chat_info temp = SystemMsgList.Last.Value;
                    if (temp.voice_id != 0)
                    {
                        m_PlayOnArrive.Remove(VoiceIDMap[temp]);
                        VoiceIDMap.Remove(temp);
                    }
                    SystemMsgList.RemoveLast();
                }
                HaveNewNonPrivateMsg[ChatModel.MSG_TYPE_SYSTEM] = true;
                break;
            // Unknown channel types fall back to the world list and the world flag.
            default:
                WorldMsgList.AddFirst(infoData);
                if (WorldMsgList.Count > NON_PRIVATE_CHAT_MSG_LIMIT)
                {
                    WorldMsgList.RemoveLast();
                }
                HaveNewNonPrivateMsg[ChatModel.MSG_TYPE_WORLD] = true;
                break;
        }
        // Dispatched only after lists and flags are updated, so listeners see the new state.
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_CHAT_NONPRIVATE_MESSAGE, infoData);
    }

    private void OnBroadcastPrivateMessageArrive(ProtoBase protocalData)
    {
        Proto_S2C_Chat_Broadcast_private_chat_info protoBroadcast = protocalData as Proto_S2C_Chat_Broadcast_private_chat_info;
        // Conversations are keyed by the other party: a message the local role sent is filed under
        // the current chat target, any other under its sender.
        RecordPrivateMessage(protoBroadcast, protoBroadcast.send_roleid == DataEntry.roleModel.RoleId ? DataEntry.messageTipModel.chatParam.TargetPlayerId : protoBroadcast.send_roleid);
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_CHAT_PRIVATE_MESSAGE,protoBroadcast);   
    }

    /// <summary>
    /// Lua-forwarded channel messages take the same path as server broadcasts.
    /// </summary>
    private void OnNonPrivateMsgArriveFromLua(object obj)
    {
        Proto_S2C_Chat_Broadcast_channel_chat_info newProto = obj as Proto_S2C_Chat_Broadcast_channel_chat_info;
        OnBroadcastMessageArrive(newProto);
    }

    /// <summary>
    /// Saves downloaded voice bytes under their voice ID, then plays them only if a stored channel
    /// message queued that ID; otherwise the saved file waits for a click.
    /// </summary>
    private void OnVoiceDataArrive(ProtoBase protocalData)
    {
        Proto_S2C_Chat_Send_voice_msg protoVoice = protocalData as Proto_S2C_Chat_Send_voice_msg;
        uint voiceID = (uint)protoVoice.voice_id;
        // Each voice_msg element becomes one byte, so the array length equals the element count.
        byte[] voiceData = new byte[protoVoice.voice_msg.Count];
        for (int i = 0; i < protoVoice.voice_msg.Count; i++)
        {
            voiceData[i] = (byte)(protoVoice.voice_msg[i]);
        }
        PluginCBTool.Instance.WriteVoiceToFile(voiceData, voiceID);

        if (m_PlayOnArrive.IndexOf(voiceID) >= 0)
        {
            PluginTool.Instance.PlayRecordVoice(voiceID.ToString());
        }
    }

    /// <summary>
    /// Adds a private message to the conversation for targetId, creating its list, flag and name
    /// entry on first use, and marks it unread. Voice markup and a VoiceIDMap entry are added only
    /// when the message carries voice bytes and a non-zero ID; unlike channel voice, the ID is not
    /// queued in m_PlayOnArrive.
    /// </summary>
    public void RecordPrivateMessage(Proto_S2C_Chat_Broadcast_private_chat_info protocolData,int targetId)
    {
        if (protocolData.voice_msg != null && protocolData.voice_msg.Count > 0)
        {
            byte[] voiceData = new byte[protocolData.voice_msg.Count];
            for (int i = 0; i < protocolData.voice_msg.Count; i++)
            {
                voiceData[i] = (byte)(protocolData.voice_msg[i]);
            }
            uint voiceID = (uint)protocolData.voice_id;
            if (voiceID != 0)
            {
                VoiceIDMap.Add(protocolData, voiceID);
                protocolData.msg_content = "<a href=sound," + voiceID.ToString() + "><color>[yy" + protocolData.msg_content + "</color></a>";
            }
        }

        if (!PrivateMsgList.ContainsKey(targetId))
        {
            PrivateMsgList.Add(targetId, new LinkedList<Proto_S2C_Chat_Broadcast_private_chat_info>());
        }
        if (!HaveNewPrivateMsg.ContainsKey(targetId))
        {
            HaveNewPrivateMsg.Add(targetId, true);
        }
        if (!ChattingTargetIDToNameMap.ContainsKey(targetId))
        {
            // The name is stored from the first message for a target and not updated later.
            ChattingTargetIDToNameMap.Add(targetId, protocolData.send_role_name);
        }
        LinkedList<Proto_S2C_Chat_Broadcast_private_chat_info> linkList = PrivateMsgList[targetId];
        HaveNewPrivateMsg[targetId] = true;
        linkList.AddFirst(protocolData);
        // Keeps the newest 30 per partner; removing the dropped message from VoiceIDMap does
        // nothing if it had no entry.
        if (linkList.Count > PRIVATE_CHAT_MSG_LIMIT)
        {
            Proto_S2C_Chat_Broadcast_private_chat_info back = linkList.Last.Value;
            VoiceIDMap.Remove(back);
            linkList.RemoveLast();
        }
    }


    /// <summary>
    /// Handles a clicked chat link: args[0] names the action and args[1] is its main value. Values
    /// are read with int.Parse and similar calls, so a malformed value throws.
    /// </summary>
    public void OnChatMsgClick(string[] args)
    {
        if (args == null) return;
        if (args.Length < 2) return;
            string paramName = args[0];
            string param = args[1];
        if (paramName == "sound")
        {
            // A saved voice file plays at once; otherwise a non-zero ID is requested, and the
            // reply reaches OnVoiceDataArrive, which saves it but plays it only if the ID is in
            // m_PlayOnArrive.
            uint voiceID = uint.Parse(param);
            if (PluginCBTool.Instance.VoiceFileExists(voiceID))
            {
                PluginTool.Instance.PlayRecordVoice(args[1]);
            }
            else if (voiceID != 0)
            {
                ProtoRequest.ReqVoiceData(voiceID);
            }
        }
        else if (paramName == "showItem")
        {
            // showItem needs at least nine entries: protoId, bind, slv, four slot values and star
            // at indices 1 to 8.
            Proto_detailItemInfo myData = new Proto_detailItemInfo();
            myData.pos = 9999;
            myData.protoId = int.Parse(args[1]);
            myData.stack = 1;
            myData.roleId = 1;
            myData.bind = sbyte.Parse(args[2]);
            myData.slv = short.Parse(args[3]);
            myData.slot1 = int.Parse(args[4]);
            myData.slot2 = int.Parse(args[5]);
            myData.slot3 = int.Parse(args[6]);
            myData.slot4 = int.Parse(args[7]);
            myData.star = int.Parse(args[8]);
            if (args.Length > 9)
            {
                Proto_attr attr = new Proto_attr();
                // From index 9 on, entries pair as attribute id then value. Example: eleven
                // entries give one pair at 9 and 10, so one enchant attribute; with an even total
                // length the final id has no value and is never added.
                for (int roundCount = 9; roundCount < args.Length; roundCount++)
                {
                    if (roundCount % 2 == 1)
                    {
                        attr.id = sbyte.Parse(args[roundCount]);
                    }
                    else
                    {
                        attr.val = float.Parse(args[roundCount], System.Globalization.CultureInfo.InvariantCulture);
                        myData.enchantAttr.Add(attr);
                        attr = new Proto_attr();
                    }
                }
            }
            GameDispatcher.Dispatch(CSharpGameEvent.C2C_ITEM_SHOW, myData);
        }
        else if (paramName == "guildEnter")
        {
            int guildId = int.Parse(args[1]);
            // Only a role with GuildId 0 may apply; the level tip shows activeParam of the same
            // function entry whose activity gates the request.
            if (DataEntry.roleModel.GuildId == 0)
            {
                if (DataEntry.funcModel.IsFuncActive(11038))
                {
                    ProtoRequest.ReqJoinSociety(guildId);
                    QuickTips.ShowGreenQuickTips("申请成功");
                }
                else
                {
                    QuickTips.ShowRedQuickTips("当前等级不够，需要等级Lv" + DataEntry.funcModel.GetFuncVoByFuncId(11038).activeParam);
                }

            }
            else
            {
                QuickTips.ShowRedQuickTips("您当前已有公会");
            }
        }
        else if (paramName == "teamEnter")
        {
            if (DataEntry.funcModel.IsFuncActive(11017))
            {
                int tid = int.Parse(args[1]);
                ProtoRequest.On_C2S_Team_Join(tid);
            }
            else
            {
                QuickTips.ShowRedQuickTips("当前等级不够，需要等级Lv" + DataEntry.funcModel.GetFuncVoByFuncId(11017).activeParam);
            }

        }
        else if (paramName == "PVPEnter")
        {
            if (DataEntry.funcModel.IsFuncActive(11102))
            {
                // In a team only the leader may start matching, while a role without a team
                // requests directly; both paths set CurType 2 and CurEnterFlag 2.
                if (DataEntry.teamModel.IsHaveTeam())
                {
                    if(DataEntry.teamModel.IsTeamLeader(0,DataEntry.roleModel.RoleId))
                    {
                        int arenaID = int.Parse(args[1]);
                        ProtoRequest.ReqPvpBattle(arenaID);
                        DataEntry.battleTypeModel.CurType = 2;
                        DataEntry.battleTypeModel.CurEnterFlag = 2;

                    }
                    else
                    {
                        QuickTips.ShowRedQuickTips("您不是队长,无法匹配");
                    }
                }
                else
                {
                    int arenaID = int.Parse(args[1]);
                    ProtoRequest.ReqPvpBattle(arenaID);
                    DataEntry.battleTypeModel.CurType = 2;
                    DataEntry.battleTypeModel.CurEnterFlag = 2;

                }
            }
            else
            {
                QuickTips.ShowRedQuickTips("当前等级不够，需要等级Lv" + DataEntry.funcModel.GetFuncVoByFuncId(11102).activeParam);
            }
        }
        else if (paramName == "1V1Enter")
        {
            if (DataEntry.funcModel.IsFuncActive(11101))
            {
                // 1V1 entry works only from a city scene and opens a window rather than sending a
                // request.
                if (SCENE_TYPE.IsCityScene(EntityMainRole.Instance.Scene.SceneType))
                {
                    int arenaID = int.Parse(args[1]);
                    GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100132);
                    DataEntry.battleTypeModel.CurType = 1;
                    DataEntry.battleTypeModel.CurEnterFlag = 2;
                }
                else
                {
                    QuickTips.ShowRedQuickTips("非主城无法匹配");
                }
            }
            else
            {
                QuickTips.ShowRedQuickTips("当前等级不够，需要等级Lv" + DataEntry.funcModel.GetFuncVoByFuncId(11101).activeParam);
            }
        }
    }

    /// <summary>
    /// Reads comma-separated parameters from the Text on the clicked object's "param" child. For
    /// "playerId" it expects id, name, hero id and level at indices 1 to 4, ignores the local
    /// role's own id and opens a player menu.
    /// </summary>
    public void OnHeadClick(GameObject go)
    {
        string[] args = go.transform.FindChild("param").GetComponent<Text>().text.Split(',');
        if (null == args)
        {
            return;
        }
        if (args.Length < 2)
        {
            return;
        }
        string paramName = args[0];
        string param = args[1];
        if (paramName == "playerId")
        {
            int id = int.Parse(args[1]);
            string name = args[2];
            int heroId = int.Parse(args[3]);
            int lv = int.Parse(args[4]);
            if (id == DataEntry.roleModel.RoleId)
            {
                return;
            }
            PlayerInfoWrapper infoW = new PlayerInfoWrapper();
            infoW.id = id;
            infoW.name = name;
            // Below the level in activeParam of function entry 11017 the menu has no team invite.
            // Callback parameters are passed by position, id for info, friend and invite and infoW
            // for chat, and the casts in those callbacks depend on that order.
            if (DataEntry.roleModel.Lv < DataEntry.funcModel.GetFuncVoByFuncId(11017).activeParam)
            {
                MenuManager.GetInstance().ShowMenuWithThreeButton(heroId, lv, infoW.name, CheckInfo, AddAsFriend, StartChat, id, id, infoW, "查看信息", "加为好友", "私聊");

            }
            else
            {
                MenuManager.GetInstance().ShowMenuWithFourButton(heroId, lv, infoW.name, CheckInfo, AddAsFriend,InviteTeamUp , StartChat, id, id, id, infoW, "查看信息", "加为好友","邀请入队","私聊");
            }
        }
    }
    private void InviteTeamUp(object param)
    {
        ProtoRequest.On_C2S_Team_Invite_role((int)param);
    }

    /// <summary>
    /// The info window is not opened for the local role's own id.
    /// </summary>
    private void CheckInfo(object param)
    {
        if (DataEntry.roleModel.RoleId != (int)param)
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100114, (int)param);
        }
           
    }

    /// <summary>
    /// Opens the chat window, then the private chat window for info.id.
    /// </summary>
    private void StartChat(object param)
    {
        PlayerInfoWrapper info = (PlayerInfoWrapper)param;
        LuaEventParams.ChattingStartupParam p = new LuaEventParams.ChattingStartupParam();
        p.ChatType = CHAT_TYPE.PRIVATE;
        p.TargetPlayerId = info.id;
        p.TargetName = info.name;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10015, p.TargetPlayerId);
    }

    private void AddAsFriend(object param)
    {
        ProtoRequest.ReqAddFriend((int)param);
        QuickTips.ShowGreenQuickTips("好友申请已发送");
    }

    /// <summary>
    /// Resets all public and private chat state, including voice bookkeeping. The flag dictionary
    /// is rebuilt with four keys; the NEW_TEAM and SYSTEM flags return when their next message sets
    /// them through the indexer.
    /// </summary>
    public void ClearMsgRecord()
    {
        AllMsgList.Clear();
        WorldMsgList.Clear();
        TeamMsgList.Clear();
        GuildMsgList.Clear();
        SystemMsgList.Clear();
		TeamBroadMsgList.Clear();
        HaveNewNonPrivateMsg = null;
        HaveNewNonPrivateMsg = new Dictionary<int, bool>();
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_ALL, false);
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_WORLD, false);
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_TEAM, false);
        HaveNewNonPrivateMsg.Add(ChatModel.MSG_TYPE_GUILD, false);
        PrivateMsgList.Clear();
        ChattingTargetIDToNameMap.Clear();
        HaveNewPrivateMsg.Clear();
        CurrentChatTargets.Clear();
        VoiceIDMap.Clear();
        m_PlayOnArrive.Clear();
    }

    /// <summary>
    /// Empties one conversation but keeps its key, unread flag and name entry.
    /// </summary>
    public void ClearPrivateMsgByRoleId(int roleId)
    {
        if (PrivateMsgList.ContainsKey(roleId))
            PrivateMsgList[roleId].Clear();
    }

    /// <summary>
    /// Drops every conversation; HaveNewPrivateMsg, the name map and VoiceIDMap keep their entries.
    /// </summary>
    public void ClearPrivateMsg()
    {
        PrivateMsgList.Clear();
    }
}
