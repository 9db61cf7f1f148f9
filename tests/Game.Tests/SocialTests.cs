/*
 * Each test starts a SystemsGame logged into the city under its own account, sometimes with a Peer
 * as a second logged-in role on the same server. Requests are driven in three ways: ProtoRequest
 * calls followed by RunUntil polling a model field, SystemsGame.Request or ErrorOf waiting for one
 * reply or error packet, or direct changes to the server World under World.sync. Assertions read
 * the DataEntry models, the C# events caught by Events, and the Lua event names from LuaEvents.
 * LuaEvents drains its list on every call, and the SystemsGame constructor drains it once, so a
 * Contains check sees only events raised since the previous call. All tests are in the Game
 * collection, so xUnit runs them one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Social and progress systems: each request goes through ProtoRequest from the running client, the server
// stand-in answers (another player is a Peer on the wire), and the handler leaves the model in the right state and
// raises its event.
[Collection("Game")]
public class SocialTests
{
    /// <summary>
    /// Read afresh on each use, so it is the role of the SystemsGame now running; a Peer's role is
    /// reached through its own RoleId.
    /// </summary>
    static int RoleId => DataEntry.roleModel.RoleId;

    [Fact]
    public void FriendsAskAnswerGiveVigourAndPart()
    {
        using (var g = new SystemsGame("befriended"))
        using (var other = new Peer(g.Game, "friendly"))
        {
            FriendModel friends = DataEntry.friendModel;
            // The peer's application puts one entry in m_applyFriendList and turns on the
            // add-friend red tip before anything is answered.
            other.Send(new Proto_C2S_Friend_Requst_add_friend { roleId = RoleId });
            Assert.True(g.Game.RunUntil(() => friends.m_applyFriendList.Count == 1));
            Assert.True(friends.m_bRedTipsAddFrd);

            // Answering 1 makes the peer a friend; the server then tells the peer, whose notice
            // names the main role as the new friend.
            ProtoRequest.ResponseAddFriend(other.RoleId, 1);
            Assert.True(g.Game.RunUntil(() => friends.GetFriendInfo(other.RoleId) != null));
            Assert.Equal(RoleId, other.Receive<Proto_S2C_Friend_Notice_add_friend>(g.Game).friend.roleId);

            // The friend's gift of vigour is listed, then taken.
            other.Send(new Proto_C2S_Friend_Give_vigour { roleId = RoleId });
            Assert.True(g.Game.RunUntil(() => friends.m_iGotVigourList.Contains(other.RoleId)));
            Assert.True(friends.m_bRedTipsFrd);
            // Vigour is read before taking the gift so the check below is relative: taking one
            // friend's gift adds 2, e.g. 10 becomes 12.
            int vigour = DataEntry.roleModel.GetMoneyValue(MoneyType.VIGOUR);
            // Taking moves the giver's id into m_iGetVigourList, and afterwards the friend red tip
            // is expected off.
            ProtoRequest.GetVigour(other.RoleId);
            Assert.True(g.Game.RunUntil(() => friends.m_iGetVigourList.Contains(other.RoleId)));
            Assert.Equal(vigour + 2, DataEntry.roleModel.GetMoneyValue(MoneyType.VIGOUR));
            Assert.False(friends.m_bRedTipsFrd);

            // Deleting the only friend empties m_friendList and dispatches C2L_DELETE_FRIEND to
            // Lua.
            ProtoRequest.DeleteFriend(other.RoleId);
            Assert.True(g.Game.RunUntil(() => friends.m_friendList.Count == 0));
            Assert.Contains("C2L_DELETE_FRIEND", g.LuaEvents());
        }
    }

    [Fact]
    public void MailArrivesIsReadItsAttachmentTakenAndDeleted()
    {
        using (var g = new SystemsGame("mailed"))
        {
            FriendModel mail = DataEntry.friendModel;
            // World is changed only under World.sync, as every direct World change in these tests
            // is.
            lock (g.World.sync)
                g.World.SendMail(g.Role, "gift", "stones", new List<Proto_p_mail_attachment_info> { new Proto_p_mail_attachment_info { itemId = 30001, itemNum = 3 } });
            Assert.True(g.Game.RunUntil(() => mail.m_mailList.Count == 1));
            Assert.True(mail.m_bRedTipsMail);
            // The mail id is assigned by the server, so it is read back from the arrived mail.
            int id = mail.m_mailList[0].mailId;

            ProtoRequest.ReadMail(id);
            // ReadMail only tells the server; SetMailHaveRead marks the local copy at once without
            // waiting for a reply.
            mail.SetMailHaveRead(id);
            ProtoRequest.GetMail(id);
            // Both conditions must hold: the items reached the bag and the one mail (Single) is
            // flagged isgot, so taking neither dropped nor duplicated it.
            Assert.True(g.Game.RunUntil(() => DataEntry.roleModel.GetBagItemNumById(30001) == 3 && mail.m_mailList.Single().isgot == 1));
            Assert.False(mail.m_bRedTipsMail);

            ProtoRequest.DeleteMail(id);
            Assert.True(g.Game.RunUntil(() => mail.m_mailList.Count == 0));
        }
    }

    [Fact]
    public void WorldChatAndVoiceReachTheChannelLists()
    {
        using (var g = new SystemsGame("talker"))
        {
            ChatModel chat = DataEntry.chatModel;
            // Registered before the request so the first broadcast cannot be missed; each
            // C2C_CHAT_NONPRIVATE_MESSAGE adds one entry.
            var lines = g.Events(CSharpGameEvent.C2C_CHAT_NONPRIVATE_MESSAGE);
            ProtoRequest.ReqNonprivateChat(ChatModel.MSG_TYPE_WORLD, "hello");
            Assert.True(g.Game.RunUntil(() => lines.Count == 1));
            // WorldMsgList.First is the newest line, which is why the voice line below is also
            // read from First.
            Assert.Equal("hello", chat.WorldMsgList.First.Value.msg_content);
            Assert.True(chat.HaveNewNonPrivateMsg[ChatModel.MSG_TYPE_WORLD]);

            // A voice line comes back with its id; clicking it fetches the sound, which is kept as a file.
            ProtoRequest.ReqNonprivateChat(ChatModel.MSG_TYPE_WORLD, "3", new List<sbyte> { 1, 2, 3 });
            Assert.True(g.Game.RunUntil(() => lines.Count == 2));
            // VoiceIDMap is keyed by the message object; its content is rewritten to open with a
            // sound link carrying the id, and OnChatMsgClick takes that link split into "sound"
            // and the id.
            uint voice = chat.VoiceIDMap[chat.WorldMsgList.First.Value];
            Assert.StartsWith("<a href=sound," + voice + ">", chat.WorldMsgList.First.Value.msg_content);
            chat.OnChatMsgClick(new[] { "sound", voice.ToString() });
            // The sound arrives asynchronously, so frames run until the voice file exists.
            Assert.True(g.Game.RunUntil(() => PluginCBTool.Instance.VoiceFileExists(voice)));
        }
    }

    [Fact]
    public void PrivateChatAndItsHistoryAreFiledUnderThePartner()
    {
        using (var g = new SystemsGame("whisperer"))
        using (var other = new Peer(g.Game, "listener"))
        {
            ChatModel chat = DataEntry.chatModel;
            ProtoRequest.ReqPrivateChat(other.RoleId, "hi there");
            // The peer gets the broadcast first; the client then files its own sent line under the
            // partner's id.
            Assert.Equal("hi there", other.Receive<Proto_S2C_Chat_Broadcast_private_chat_info>(g.Game).msg_content);
            Assert.True(g.Game.RunUntil(() => chat.PrivateMsgList.ContainsKey(other.RoleId)));
            other.Send(new Proto_C2S_Chat_Send_private_chat { recvId = RoleId, msg_content = "hi back" });
            Assert.True(g.Game.RunUntil(() => chat.PrivateMsgList[other.RoleId].Count == 2));
            // Lines in both directions are filed under the partner; nothing is filed under one's
            // own RoleId.
            Assert.False(chat.PrivateMsgList.ContainsKey(RoleId));
            // With the chat panel closed, the line waits behind the message tip.
            Assert.True(DataEntry.messageTipModel.PrivateMessageState);
            Assert.Equal("hi back", DataEntry.messageTipModel.m_chatInfo.msg_content);

            // The history, newest line one's own, is filed under the partner asked for.
            chat.ClearPrivateMsg();
            // Registered before the history request; the event argument is the partner id, checked
            // below.
            var filled = g.Events(CSharpGameEvent.C2C_LASTEST_CHAT_LOGGER);
            ProtoRequest.ReqPrivateChat(other.RoleId, "bye");
            Assert.True(g.Game.RunUntil(() => chat.PrivateMsgList.ContainsKey(other.RoleId)));
            // The list is emptied again so the only lines left to fill it come from the history
            // reply.
            chat.ClearPrivateMsg();
            ProtoRequest.On_Chat_Get_chat_logger(other.RoleId);
            Assert.True(g.Game.RunUntil(() => filled.Count == 1));
            Assert.Equal(other.RoleId, filled[0]);
            // Newest first: the three lines of the server's history, with the own "bye" on top.
            Assert.Equal(new[] { "bye", "hi back", "hi there" }, chat.PrivateMsgList[other.RoleId].Select(l => l.msg_content));

            var cleared = g.Events(CSharpGameEvent.C2C_DELETE_LASTEST_CHAT_LOGGER);
            // Clearing the log keeps the partner's key but empties its list; indexing it below
            // relies on the key staying.
            ProtoRequest.On_Chat_Clear_chat_logger(other.RoleId);
            Assert.True(g.Game.RunUntil(() => cleared.Count == 1));
            Assert.Empty(chat.PrivateMsgList[other.RoleId]);
        }
    }

    [Fact]
    public void TeamsAreMadeJoinedLedAndLeft()
    {
        using (var g = new SystemsGame("captain"))
        using (var other = new Peer(g.Game, "mate"))
        {
            TeamModel team = DataEntry.teamModel;
            ProtoRequest.On_C2S_Team_Create_team();
            // A new team holds only its creator.
            Assert.True(g.Game.RunUntil(() => team.IsHaveTeam() && team.m_kMyTeamInfo.role_list.Count == 1));
            Assert.True(team.IsTeamLeader(team.m_kMyTeamInfo.team_id, 0));

            ProtoRequest.On_C2S_Team_Invite_role(other.RoleId);
            // The invitation carries the team id the peer must echo back; result 1 accepts it.
            var invite = other.Receive<Proto_S2C_Team_Send_invite>(g.Game);
            other.Send(new Proto_C2S_Team_Invite_response { team_id = invite.team_id, result = 1 });
            Assert.True(g.Game.RunUntil(() => team.m_kMyTeamInfo.role_list.Count == 2));
            Assert.True(team.IsTeamMember(other.RoleId));

            ProtoRequest.ReqNonprivateChat(ChatModel.MSG_TYPE_TEAM, "go");
            // Team chat reaches the peer's wire and is also listed in the sender's TeamMsgList.
            Assert.Equal("go", other.Receive<Proto_S2C_Chat_Broadcast_channel_chat_info>(g.Game).msg_content);
            Assert.True(g.Game.RunUntil(() => DataEntry.chatModel.TeamMsgList.Count == 1));

            ProtoRequest.On_C2S_Team_Swap_captain(other.RoleId);
            // After the swap the peer is captain and the main role is no longer leader.
            Assert.True(g.Game.RunUntil(() => team.m_kMyTeamInfo.captain == other.RoleId));
            Assert.False(team.IsTeamLeader(team.m_kMyTeamInfo.team_id, 0));

            ProtoRequest.On_C2S_Team_Quit_team();
            // Quitting leaves no team and dispatches C2L_LEAVE_TEAM_RESULT to Lua.
            Assert.True(g.Game.RunUntil(() => !team.IsHaveTeam()));
            Assert.Contains("C2L_LEAVE_TEAM_RESULT", g.LuaEvents());

            // Matching puts one into the team with room.
            g.Request<Proto_S2C_Team_Team_info>(ProtoMap.ID_S2C_Team_Team_info, ProtoRequest.On_C2S_Team_Match);
            // Request returns once a Team_info packet has come; by then both roles are members, so
            // the match joined the peer's remaining team.
            Assert.True(team.IsTeamMember(other.RoleId) && team.IsTeamMember(RoleId));
        }
    }

    [Fact]
    public void ATeamInvitationIsAnsweredThroughItsAlertFromTheTeamLevelOn()
    {
        using (var g = new SystemsGame("invited"))
        using (var other = new Peer(g.Game, "inviter"))
        {
            // The alert canvas stays inactive while no alert is up.
            Transform alerts = g.Alerts();
            other.Send(new Proto_C2S_Team_Create_team());
            // The peer's own team id, which the invitation and the final join must match.
            int teamId = other.Receive<Proto_S2C_Team_Create_result>(g.Game).team_id;
            // Below the team function's level (func_conf 10048: level 3) the invitation is not put to the player.
            other.Send(new Proto_C2S_Team_Invite_role { role_id = RoleId });
            // Below the level the invitation is still recorded in the model, only no alert is
            // raised.
            Assert.True(g.Game.RunUntil(() => DataEntry.teamModel.m_iInviteTeamId == teamId));
            Assert.False(alerts.gameObject.activeSelf);

            // The console line runs on the server and the wait ends once the role is level 3.
            g.Console("$$add_money 8 400", () => DataEntry.roleModel.Lv == 3);
            other.Send(new Proto_C2S_Team_Invite_role { role_id = RoleId });
            Assert.True(g.Game.RunUntil(() => alerts.gameObject.activeSelf));
            Assert.Equal("inviter邀请你加入自由组队，是否加入?", alerts.Find("AlertWithTwoButtons/txtMessage").GetComponent<Text>().text);
            // Confirming the alert joins the peer's team, which then has two members with the peer
            // as leader.
            SystemsGame.Press(alerts, "AlertWithTwoButtons/btnConfirm");
            Assert.True(g.Game.RunUntil(() => DataEntry.teamModel.m_kMyTeamInfo.team_id == teamId && DataEntry.teamModel.m_kMyTeamInfo.role_list.Count == 2));
            Assert.True(DataEntry.teamModel.IsTeamLeader(0, other.RoleId));
        }
    }

    [Fact]
    public void TradeLotsArePricedSoldListedPulledAndBought()
    {
        using (var g = new SystemsGame("trader"))
        using (var other = new Peer(g.Game, "seller"))
        {
            TradeModel trade = DataEntry.tradeModel;
            // Give returns the bag position of the item, used by every trade request below.
            short pos = g.Give(10004);
            // The price answer fills m_fGold (50 here) and the item the price belongs to.
            g.Request<Proto_S2C_Trade_Ret_req_onsale_price>(ProtoMap.ID_S2C_Trade_Ret_req_onsale_price, () => ProtoRequest.On_C2S_Trade_Req_onsale_price(pos));
            Assert.Equal(50, trade.m_fGold);
            Assert.Equal(10004, trade.m_kItemVo.protoId);

            // Putting the lot on sale empties its bag position and sets m_iConsignemntFlag to 1.
            g.Request<Proto_S2C_Trade_Ret_push_onsale>(ProtoMap.ID_S2C_Trade_Ret_push_onsale, () => ProtoRequest.On_C2S_Trade_Push_onsale(pos, 0, 50, 1));
            Assert.Equal(1, trade.m_iConsignemntFlag);
            Assert.Null(DataEntry.roleModel.GetBagItemByPos(pos));
            g.Request<Proto_S2C_Trade_Ret_player_trade>(ProtoMap.ID_S2C_Trade_Ret_player_trade, ProtoRequest.On_C2S_Trade_Req_player_trade);
            // One's own sale list holds exactly this lot; its uid is the key for the lookups
            // below.
            int uid = trade.m_kItemDetail.Single().uid;
            g.Request<Proto_S2C_Trade_Ret_onsale>(ProtoMap.ID_S2C_Trade_Ret_onsale, () => ProtoRequest.On_C2S_Trade_Req_onsale(1, 0, 0, 1, 1));
            // The market listing includes one's own lot among the others' lots.
            Assert.NotNull(trade.GetOthersTradeItemInfoByUid(uid));

            // Pulled off sale, the lot leaves one's own list and comes back by mail.
            g.Request<Proto_S2C_Trade_Ret_pull_offsale>(ProtoMap.ID_S2C_Trade_Ret_pull_offsale, () => ProtoRequest.On_C2S_Trade_Pull_offsale(1, uid));
            Assert.Null(trade.GetTradeItemInfoByUid(uid));
            // This is the first mail of the test, so the count reaches 1.
            Assert.True(g.Game.RunUntil(() => DataEntry.friendModel.m_mailList.Count == 1));

            // Another's lot bought with gold comes by mail.
            other.Send(new Proto_C2S_Chat_Send_channel_chat { channel_type = ChatModel.MSG_TYPE_WORLD, msg_content = "$$add_item 30001 4" });
            other.Receive<Proto_S2C_Bag_ItemPosChange>(g.Game);
            // The peer's 4 items go on sale for 40 gold.
            other.Send(new Proto_C2S_Trade_Push_onsale { pos = 1, gold = 40, saleNum = 4 });
            other.Receive<Proto_S2C_Trade_Ret_push_onsale>(g.Game);
            g.Request<Proto_S2C_Trade_Ret_onsale>(ProtoMap.ID_S2C_Trade_Ret_onsale, () => ProtoRequest.On_C2S_Trade_Req_onsale(1, 0, 0, 1, 1));
            // Leaving out uid yields exactly the peer's lot whether or not the pulled lot is still
            // listed.
            int lot = trade.m_kOthersItemDetail.Select(l => l.uid).Single(u => u != uid);
            // Exactly the price is given, so a successful buy leaves 0 gold.
            g.Money(MoneyType.GOLD, 40);
            g.Request<Proto_S2C_Trade_Ret_trade_buy>(ProtoMap.ID_S2C_Trade_Ret_trade_buy, () => ProtoRequest.On_C2S_Trade_Req_trade_buy(1, lot));
            Assert.Equal(1, trade.m_iBuyItemResult);
            Assert.Equal(0, DataEntry.roleModel.GetMoneyValue(MoneyType.GOLD));
            // The bought lot is the second mail, after the pulled-off lot.
            Assert.True(g.Game.RunUntil(() => DataEntry.friendModel.m_mailList.Count == 2));
            Assert.Contains("C2L_BUY_ITEM_SUCCESS", g.LuaEvents());
        }
    }

    [Fact]
    public void ArenaInfoRewardCooldownAndFightCount()
    {
        using (var g = new SystemsGame("fighter"))
        {
            ArenaModel arena = DataEntry.arenaModel;
            g.Request<Proto_S2C_Arena_RetArenaInfo>(ProtoMap.ID_S2C_Arena_RetArenaInfo, ProtoRequest.C2S_Arena_ReqArenaInfo);
            // A fresh role starts at rank 1 with 5 free fights.
            Assert.Equal(1, arena.m_iMyRank);
            Assert.Equal(5, arena.m_iFreeFightNum);

            g.Request<Proto_S2C_Arena_RetGetAward>(ProtoMap.ID_S2C_Arena_RetGetAward, ProtoRequest.C2S_Arena_ReqGetAward);
            // The award time comes from the server's role; a second claim is refused with 1101.
            Assert.Equal(g.Role.arenaAwardTime, arena.m_iAwardTime);
            Assert.True(g.Game.RunUntil(() => DataEntry.roleModel.GetMoneyValue(MoneyType.HONOR_GOLD) == 1100));
            Assert.Equal(1101, g.ErrorOf(ProtoRequest.C2S_Arena_ReqGetAward));

            // Without REAL_GOLD clearing the cooldown fails with 126; given 30 it succeeds.
            Assert.Equal(126, g.ErrorOf(ProtoRequest.C2S_Arena_ReqClearCd));
            g.Money(MoneyType.REAL_GOLD, 30);
            g.Request<Proto_S2C_Arena_RetClearCd>(ProtoMap.ID_S2C_Arena_RetClearCd, ProtoRequest.C2S_Arena_ReqClearCd);
            Assert.Equal(0, arena.m_iFightCdTime);
            g.Request<Proto_S2C_Arena_RetAddFightNum>(ProtoMap.ID_S2C_Arena_RetAddFightNum, ProtoRequest.C2S_Arena_ReqAddFightNum);
            g.Request<Proto_S2C_Arena_RetArenaInfo>(ProtoMap.ID_S2C_Arena_RetArenaInfo, ProtoRequest.C2S_Arena_ReqArenaInfo);
            // The cooldown clear and the extra fight together cost 20: 30 given, 10 left.
            Assert.Equal(1, arena.m_iFightNum);
            Assert.Equal(10, DataEntry.roleModel.GetMoneyValue(MoneyType.REAL_GOLD));
        }
    }

    [Fact]
    public void TitlesAndActivitiesAreListedOnceEachTime()
    {
        using (var g = new SystemsGame("titled"))
        {
            // Asking twice checks that a repeated reply replaces the lists rather than appending:
            // one title, one activity.
            for (int i = 0; i < 2; i++)
            {
                g.Request<Proto_S2C_Title_RetInfo>(ProtoMap.ID_S2C_Title_RetInfo, ProtoRequest.getNickList);
                g.Request<Proto_S2C_Act_RspInfo>(ProtoMap.ID_S2C_Act_RspInfo, ProtoRequest.reqActiveInfo);
            }
            Assert.Equal(new[] { 1 }, DataEntry.nickModel.nickList);
            Assert.Single(DataEntry.activeModel.activeNormalList);
            Assert.Equal(0, DataEntry.activeModel.activeNormalList[0].is_open);

            // Wearing title 1 sets curId and dispatches C2L_NICK_CHANGE; wearing it again is
            // refused with 1301.
            g.Request<Proto_S2C_Title_RetChange>(ProtoMap.ID_S2C_Title_RetChange, () => ProtoRequest.putNick(1));
            Assert.Equal(1, DataEntry.nickModel.curId);
            Assert.Contains("C2L_NICK_CHANGE", g.LuaEvents());
            Assert.Equal(1301, g.ErrorOf(() => ProtoRequest.putNick(1)));
        }
    }

    [Fact]
    public void AnExchangeCodeSendsItsGiftByMailOnce()
    {
        using (var g = new SystemsGame("redeemer"))
        {
            // WELCOME is a code of the server's own list.
            g.Request<Proto_S2C_Common_Exchange_cdkey>(ProtoMap.ID_S2C_Common_Exchange_cdkey, () => ProtoRequest.On_C2S_Common_Exchange_cdkey("WELCOME"));
            // The tip is checked as soon as the reply has come, while it is still showing.
            Assert.Contains(QuickTips.Showing, t => t.text == "兑换成功请查收邮件!");
            Assert.True(g.Game.RunUntil(() => DataEntry.friendModel.m_mailList.Count == 1));
            Assert.Equal(20001, DataEntry.friendModel.m_mailList.Single().attachments.Single().itemId);
            // A used code gives 1013 and an unknown one 1002.
            Assert.Equal(1013, g.ErrorOf(() => ProtoRequest.On_C2S_Common_Exchange_cdkey("WELCOME")));
            Assert.Equal(1002, g.ErrorOf(() => ProtoRequest.On_C2S_Common_Exchange_cdkey("NOSUCH")));
        }
    }

    [Fact]
    public void TheServersNoticeIsKeptAtLoginAndABroadcastReachesEveryPlayer()
    {
        using (var g = new SystemsGame("crier"))
        using (var other = new Peer(g.Game, "listener"))
        {
            // The notice is in the model straight after login, with no request of the test.
            Assert.Equal("欢迎来到本地服！\n兑换码WELCOME可在邮件中领取小型血瓶两瓶。", DataEntry.noticeModel.m_notice);

            // Request returns the sender's own copy of the broadcast; the peer gets the same
            // packet.
            var mine = g.Request<Proto_S2C_Sysmsg_Brocast>(ProtoMap.ID_S2C_Sysmsg_Brocast, () => ProtoRequest.ReqSysmsgBrocast(1, 7, new List<string> { "crier" }));
            Proto_S2C_Sysmsg_Brocast heard = other.Receive<Proto_S2C_Sysmsg_Brocast>(g.Game);
            foreach (Proto_S2C_Sysmsg_Brocast b in new[] { mine, heard })
                Assert.Equal("1 7 crier", b.msgPos + " " + b.msgId + " " + string.Join(",", b.strParam));
        }
    }

    [Fact]
    public void AGuildInvitationNamesTheGuildAndIsAccepted()
    {
        using (var g = new SystemsGame("recruit"))
        using (var other = new Peer(g.Game, "officer"))
        {
            // The peer's server role is put into guild 7 directly so its invitation names a guild.
            lock (g.World.sync)
            {
                g.World.roles[other.RoleId].guildId = 7;
                g.World.roles[other.RoleId].guildName = "Wolves";
            }
            Transform alerts = g.Alerts();
            other.Send(new Proto_C2S_Guild_ReqInvite { role_id = RoleId });
            Assert.True(g.Game.RunUntil(() => DataEntry.societyModel.role_id == other.RoleId));
            Assert.Equal(7, DataEntry.societyModel.guild_id);
            // The alert names the inviter as stored in societyModel and the guild's name.
            Assert.Equal(DataEntry.societyModel.role_name + "邀请你加入Wolves公会，是否加入?", alerts.Find("AlertWithTwoButtons/txtMessage").GetComponent<Text>().text);

            SystemsGame.Press(alerts, "AlertWithTwoButtons/btnConfirm");
            // Confirming changes the main role's guild on the server.
            Assert.True(g.Game.RunUntil(() => g.Role.guildId == 7));
        }
    }

    [Fact]
    public void TasksAreListedGuidedHandedInAcceptedAndCounted()
    {
        using (var g = new SystemsGame("quester"))
        {
            TaskModel tasks = DataEntry.taskModel;
            // Task 1 (a talk) is taken at once and ready: the guidance leads to the npc of its hand-in dialogue.
            Assert.Equal(TASK_STATE.CAN_BE_DONE, tasks.GetTaskState(1));
            var npcs = g.Events(CSharpGameEvent.L2C_FIND_NPC);
            tasks.TaskPathing(1);
            // The event argument is the npc id, 1.
            Assert.Equal(1, npcs.Single());
            // The private m_findNpcId of the current scene shows the scene itself was given the
            // npc as well.
            Assert.Equal(1, typeof(SceneBase).GetField("m_findNpcId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(SceneController.Instance.CurrentScene));

            g.Request<Proto_S2C_Task_Sumbit_task_result>(ProtoMap.ID_S2C_Task_Sumbit_task_result, () => ProtoRequest.ReqSummitTask(1));
            Assert.Contains("C2L_TASK_SUBMIT_RESULT_ARRIVE", g.LuaEvents());
            // Handing in task 1 pays 100 gold and one item 10001.
            Assert.True(g.Game.RunUntil(() => tasks.TaskIsDone(1) && DataEntry.roleModel.GetMoneyValue(MoneyType.GOLD) == 100));
            Assert.Equal(1, DataEntry.roleModel.GetBagItemNumById(10001));

            // Task 2 opens after task 1; taken, it leads to the dungeon's door and counts the cleared dungeon.
            Assert.Equal(TASK_STATE.ACCEPTABLE, tasks.GetTaskState(2));
            ProtoRequest.ReqAcceptTask(2);
            Assert.True(g.Game.RunUntil(() => tasks.GetTaskState(2) == TASK_STATE.GOING_ON));
            var positions = g.Events(CSharpGameEvent.L2C_FIND_POSITION);
            tasks.TaskPathing(2);
            // The guidance event carries the door's position and the task sets its target scene to
            // 2001.
            Assert.Equal(new Vector3(0f, 0f, 10f), positions.Single());
            Assert.Equal(2001, tasks.TargetSceneId);
            // The walk ends in the door, whose trigger asks for the dungeon's dialog with the dungeon and stops the role.
            SystemsGame.Lua.DoString("GameEvents.C2L_WINDOW_EVENT_SHOW_WINDOW = function(id, p) shown = id shownWith = p end");
            // The walk can take a while, hence up to 10 seconds.
            Assert.True(g.Game.RunUntil(() => SystemsGame.Lua.DoString("return shown")[0] != null, 10f), "the door asked for no window");
            Assert.Equal(Define.WindowID_TaskDialog, System.Convert.ToInt32(SystemsGame.Lua.DoString("return shown")[0]));
            Assert.Equal(2001, System.Convert.ToInt32(SystemsGame.Lua.DoString("return shownWith")[0]));
            // The role stopped before the door at z 10, between 8.9 and 9.5.
            Assert.InRange(EntityMainRole.Instance.position.z, 8.9f, 9.5f);
            // Giving up task 2 while it is going on is refused with 223.
            Assert.Equal(223, g.ErrorOf(() => ProtoRequest.ReqGiveUpTask(2)));
            lock (g.World.sync)
                g.World.StageCleared(g.World.SessionOf(RoleId), 2001, 3);
            Assert.True(g.Game.RunUntil(() => tasks.GetTaskState(2) == TASK_STATE.CAN_BE_DONE));
            Assert.Equal(2001, DataEntry.stageModel.m_stageList.Single().sceneId);
        }
    }

    [Fact]
    public void GuildRingTasksComeOneAfterAnotherAndCanBeGivenUp()
    {
        using (var g = new SystemsGame("runner"))
        {
            TaskModel tasks = DataEntry.taskModel;
            // Without a guild a ring task is refused with 607.
            Assert.Equal(607, g.ErrorOf(ProtoRequest.ReqNewRingTask));
            lock (g.World.sync)
                g.Role.guildId = 7;
            var rings = g.Events(CSharpGameEvent.GLOBAL_TASK_GUILDRINGINFO_ARRIVE);
            ProtoRequest.ReqNewRingTask();
            Assert.True(g.Game.RunUntil(() => rings.Count == 1));
            // The first ring task starts at loop 1, ring 1, with 9 rings left.
            Assert.Equal(new[] { 1, 1, 9 }, new[] { tasks.CurrentLoop, tasks.CurrentRing, tasks.CurrentRestRing });
            Assert.Equal(3, tasks.GetGuildRingtTaskInfoVo().taskid);
            Assert.Equal(TASK_STATE.CAN_BE_DONE, tasks.GetTaskState(3));

            ProtoRequest.ReqGiveUpTask(3);
            Assert.True(g.Game.RunUntil(() => tasks.GetTaskState(3) == TASK_STATE.ACCEPTABLE));
            // Given up, task 3 can be taken again and is at once ready to hand in.
            ProtoRequest.ReqAcceptTask(3);
            Assert.True(g.Game.RunUntil(() => tasks.GetTaskState(3) == TASK_STATE.CAN_BE_DONE));
            ProtoRequest.ReqSummitTask(3);
            // Handing in advances to ring 2 and pays 50 gold; the next ring reuses task id 3.
            Assert.True(g.Game.RunUntil(() => tasks.CurrentRing == 2 && DataEntry.roleModel.GetMoneyValue(MoneyType.GOLD) == 50));
            Assert.Equal(TASK_STATE.CAN_BE_DONE, tasks.GetTaskState(3));
        }
    }

    [Fact]
    public void StagesRecordClearedScenesChestsAndClosedChapters()
    {
        using (var g = new SystemsGame("explorer"))
        {
            StageModel stages = DataEntry.stageModel;
            Assert.Empty(stages.m_stageList);
            // Before any clear the chest is refused with 520.
            Assert.Equal(520, g.ErrorOf(() => ProtoRequest.GetBaoxiang(1, 1)));
            lock (g.World.sync)
                g.World.StageCleared(g.World.SessionOf(RoleId), 2001, 2);
            Assert.True(g.Game.RunUntil(() => stages.m_stageList.Count == 1));
            Assert.Equal(2, stages.m_stageList[0].star);
            Assert.Contains("C2L_STAGE_UPDATE_INFO", g.LuaEvents());

            // Chapter 1 holds scene 2001 only: its chest opens once.
            g.Request<Proto_S2C_Progress_RspChapterReward>(ProtoMap.ID_S2C_Progress_RspChapterReward, () => ProtoRequest.GetBaoxiang(1, 1));
            Assert.True(stages.IsGetBaoxiang(1, 1));
            // The chest pays 1000 gold; a second opening is refused with 521.
            Assert.True(g.Game.RunUntil(() => DataEntry.roleModel.GetMoneyValue(MoneyType.GOLD) == 1000));
            Assert.Equal(521, g.ErrorOf(() => ProtoRequest.GetBaoxiang(1, 1)));

            g.Request<Proto_S2C_Progress_RspActStatus>(ProtoMap.ID_S2C_Progress_RspActStatus, ProtoRequest.ReqActStatus);
            // The act status reply marks chapter 1 part 1 as done.
            Assert.True(stages.isAct(1, 1));
        }
    }
}
