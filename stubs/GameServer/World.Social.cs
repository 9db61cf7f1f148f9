// Part of the game-server stand-in: the social modules: friends and their vigour gifts (6), mail (8), chat with its
// history, voices and contacts (9), teams and matching (14), guild invitations (12) and the arena (23). Messages for
// other players go to their sessions through World's session list; what reaches an offline player waits in its state
// (applications, mail, chat history). The tables say nothing of these jobs, so their numbers are plain rules, named in
// the constants below.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Role
    {
        public readonly List<int> friends = new List<int>(), applies = new List<int>(), contacts = new List<int>();
        public readonly List<int> vigourGive = new List<int>(), vigourGot = new List<int>(), vigourGet = new List<int>();  // today's
        public readonly List<Proto_p_mail_info> mails = new List<Proto_p_mail_info>();
        public readonly Dictionary<int, List<Proto_chat_logger_info>> chatLogs = new Dictionary<int, List<Proto_chat_logger_info>>();  // by partner, newest first
        public int guildId, guildInviter;
        public string guildName = "";
        public int arenaFights, arenaBought, arenaLastFight, arenaAwardTime, arenaAwardRank;  // fights are today's
        public readonly List<Proto_arenareport> arenaReports = new List<Proto_arenareport>();
    }

    /// <summary>A team: its members in joining order, the captain among them.</summary>
    public class Team
    {
        public int id, captain, sceneProtoId;
        public readonly List<int> members = new List<int>();
    }

    public partial class World
    {
        const int FRIENDS_MAX = 50;     // friends a role may have
        const int VIGOUR_GETS = 10;     // friends' vigour gifts a role may collect a day (FriendModel stops its red point at 10)
        const int FRIEND_VIGOUR = 2;    // vigour one gift brings
        const int SUGGESTIONS = 10;     // roles one suggestion lists
        const int CHAT_LOG = 30;        // private lines kept per partner (ChatModel keeps as many)
        const int CHAT_LENGTH = 200;    // characters one line may hold
        const int CONTACTS = 20;        // recent partners kept
        const int TEAM_SIZE = 3;        // members of a team
        const int ARENA_FREE = 5;       // free arena fights a day
        const int ARENA_PRICE = 10;     // diamonds to clear the arena cooldown, and times the number bought for a fight

        int m_nextMailId, m_nextVoiceId, m_nextTeamId;
        readonly Dictionary<int, List<sbyte>> m_voices = new Dictionary<int, List<sbyte>>();
        public readonly Dictionary<int, Team> teams = new Dictionary<int, Team>();
        /// <summary>The arena ranking: role ids, first place first; a role enters at the bottom on its first look.</summary>
        public readonly List<int> arena = new List<int>();

        void InitSocial()
        {
            InitFriends();
            InitMail();
            InitChat();
            InitTeam();
            InitGuildAndArena();
        }

        void NewSocialDay(Role r)
        {
            r.vigourGive.Clear();
            r.vigourGot.Clear();
            r.vigourGet.Clear();
            r.arenaFights = 0;
            r.arenaBought = 0;
        }

        bool FriendRedPoint(Role r)
        {
            return r.applies.Count > 0 || r.mails.Any(m => m.isread == 0)
                || (r.vigourGet.Count < VIGOUR_GETS && r.vigourGot.Any(id => !r.vigourGet.Contains(id) && r.friends.Contains(id)));
        }

        static Proto_p_friend_info FriendInfo(Role r)
        {
            return new Proto_p_friend_info { roleId = r.id, roleProto = r.proto, roleName = r.name, lv = r.lv, vipLv = r.vipLv, btScore = r.btscore };
        }

        Role RoleOf(int id) => roles.TryGetValue(id, out Role r) ? r : null;

        // ---- friends ----

        void InitFriends()
        {
            OnRole<Proto_C2S_Friend_Get_friend_list>((s, r, m) =>
            {
                var reply = new Proto_S2C_Friend_Get_friend_list();
                reply.friendList.AddRange(r.friends.Select(RoleOf).Where(f => f != null).Select(FriendInfo));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Friend_Get_friend_apply_list>((s, r, m) =>
            {
                var reply = new Proto_S2C_Friend_Get_friend_apply_list();
                reply.friendApplyList.AddRange(r.applies.Select(RoleOf).Where(f => f != null).Select(FriendInfo));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Friend_Requst_add_friend>((s, r, m) =>
            {
                Role t = RoleOf(m.roleId);
                if (m.roleId == r.id) { Error(s, m, 1411); return; }
                if (t == null) { Error(s, m, 1400); return; }
                if (r.friends.Contains(t.id)) { Error(s, m, 1412); return; }
                if (t.applies.Contains(r.id)) { Error(s, m, 1409); return; }
                if (r.friends.Count >= FRIENDS_MAX) { Error(s, m, 1401); return; }
                if (t.friends.Count >= FRIENDS_MAX) { Error(s, m, 1402); return; }
                if (r.applies.Contains(t.id)) { MakeFriends(r, t); return; }  // both asked: they are friends
                t.applies.Add(r.id);
                SessionOf(t.id)?.Send(new Proto_S2C_Friend_Notice_apply_friend { friend = FriendInfo(r) });
            });
            OnRole<Proto_C2S_Friend_Response_add_friend>((s, r, m) =>
            {
                Role t = RoleOf(m.roleId);
                if (t == null || !r.applies.Contains(m.roleId)) { Error(s, m, 1410); return; }
                if (m.op == 1 && r.friends.Count >= FRIENDS_MAX) { Error(s, m, 1401); return; }
                if (m.op == 1 && t.friends.Count >= FRIENDS_MAX) { Error(s, m, 1402); return; }
                r.applies.Remove(t.id);
                if (m.op == 1) MakeFriends(r, t);
            });
            OnRole<Proto_C2S_Friend_Request_del_friend>((s, r, m) =>
            {
                Role t = RoleOf(m.roleId);
                if (t == null || !r.friends.Contains(t.id)) { Error(s, m, 1408); return; }
                r.friends.Remove(t.id);
                t.friends.Remove(r.id);
                s.Send(new Proto_S2C_Friend_Notice_del_friend { roleId = t.id });
                SessionOf(t.id)?.Send(new Proto_S2C_Friend_Notice_del_friend { roleId = r.id });
            });
            OnRole<Proto_C2S_Friend_Search_friend>((s, r, m) =>
            {
                var reply = new Proto_S2C_Friend_Search_friend();
                string name = (m.roleName ?? "").Trim();
                if (name.Length > 0)
                    reply.friendList.AddRange(roles.Values.Where(t => t != r && t.name.Contains(name)).OrderBy(t => t.name != name).Select(FriendInfo));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Friend_Suggest_friend>((s, r, m) =>
            {
                // Roles that are neither friends nor asked, online ones first, then by nearness of level.
                var reply = new Proto_S2C_Friend_Suggest_friend();
                reply.friendList.AddRange(roles.Values
                    .Where(t => t != r && !r.friends.Contains(t.id) && !t.applies.Contains(r.id))
                    .OrderBy(t => SessionOf(t.id) == null).ThenBy(t => Math.Abs(t.lv - r.lv))
                    .Take(SUGGESTIONS).Select(FriendInfo));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Friend_Get_vigour_info>((s, r, m) => SendVigourLists(s));
            OnRole<Proto_C2S_Friend_Give_vigour>((s, r, m) =>
            {
                if (!r.friends.Contains(m.roleId)) { Error(s, m, 1408); return; }
                if (r.vigourGive.Contains(m.roleId)) { Error(s, m, 1407); return; }
                GiveVigour(r, RoleOf(m.roleId));
                SendVigourLists(s);
            });
            OnRole<Proto_C2S_Friend_Onekey_give>((s, r, m) =>
            {
                foreach (int id in r.friends.Where(id => !r.vigourGive.Contains(id)).ToList()) GiveVigour(r, RoleOf(id));
                SendVigourLists(s);
            });
            OnRole<Proto_C2S_Friend_Get_vigour>((s, r, m) =>
            {
                if (!r.vigourGot.Contains(m.roleId)) { Error(s, m, 1405); return; }
                if (r.vigourGet.Contains(m.roleId)) { Error(s, m, 1406); return; }
                if (r.vigourGet.Count >= VIGOUR_GETS) { Error(s, m, 1404); return; }
                r.vigourGet.Add(m.roleId);
                Gain(s, VIGOUR, FRIEND_VIGOUR);
                SendVigourLists(s);
            });
            OnRole<Proto_C2S_Friend_Onekey_get>((s, r, m) =>
            {
                List<int> ready = r.vigourGot.Where(id => !r.vigourGet.Contains(id)).Take(VIGOUR_GETS - r.vigourGet.Count).ToList();
                if (ready.Count == 0) { Error(s, m, r.vigourGet.Count >= VIGOUR_GETS ? 1404 : 1405); return; }
                r.vigourGet.AddRange(ready);
                Gain(s, VIGOUR, FRIEND_VIGOUR * ready.Count);
                SendVigourLists(s);
            });
            OnRole<Proto_C2S_Chat_Get_contrct>((s, r, m) =>
            {
                var reply = new Proto_S2C_Chat_Ret_contrct();
                reply.brief_info.AddRange(r.contacts.Select(RoleOf).Where(t => t != null).Select(Brief));
                s.Send(reply);
            });
        }

        void MakeFriends(Role a, Role b)
        {
            a.applies.Remove(b.id);
            b.applies.Remove(a.id);
            if (!a.friends.Contains(b.id)) a.friends.Add(b.id);
            if (!b.friends.Contains(a.id)) b.friends.Add(a.id);
            SessionOf(a.id)?.Send(new Proto_S2C_Friend_Notice_add_friend { friend = FriendInfo(b) });
            SessionOf(b.id)?.Send(new Proto_S2C_Friend_Notice_add_friend { friend = FriendInfo(a) });
        }

        void GiveVigour(Role from, Role to)
        {
            if (to == null) return;
            from.vigourGive.Add(to.id);
            Daily(to);
            if (!to.vigourGot.Contains(from.id)) to.vigourGot.Add(from.id);
            Session other = SessionOf(to.id);
            if (other != null) SendVigourLists(other);
        }

        static void SendVigourLists(Session s)
        {
            var info = new Proto_S2C_Friend_Get_vigour_info();
            info.give.AddRange(s.role.vigourGive);
            info.got.AddRange(s.role.vigourGot);
            info.get.AddRange(s.role.vigourGet);
            s.Send(info);
        }

        // ---- mail ----

        void InitMail()
        {
            OnRole<Proto_C2S_Mail_Get_list>((s, r, m) => SendMailList(s));
            OnRole<Proto_C2S_Mail_Read>((s, r, m) =>
            {
                Proto_p_mail_info mail = r.mails.FirstOrDefault(x => x.mailId == m.mailId);
                if (mail == null) { Error(s, m, 150); return; }
                mail.isread = 1;
            });
            OnRole<Proto_C2S_Mail_Get_attachments>((s, r, m) =>
            {
                Proto_p_mail_info mail = r.mails.FirstOrDefault(x => x.mailId == m.mailId);
                if (mail == null) { Error(s, m, 150); return; }
                if (mail.isgot == 1 || mail.attachments.Count == 0) { Error(s, m, 152); return; }
                if (!TakeMail(s, mail)) { Error(s, m, 270); return; }
                SendMailList(s);
            });
            OnRole<Proto_C2S_Mail_Onekey_get>((s, r, m) =>
            {
                bool full = false;
                foreach (Proto_p_mail_info mail in r.mails.Where(x => x.isgot == 0 && x.attachments.Count > 0).ToList())
                    if (!TakeMail(s, mail)) { full = true; break; }
                if (full) Error(s, m, 270);
                SendMailList(s);
            });
            OnRole<Proto_C2S_Mail_Delete>((s, r, m) =>
            {
                if (r.mails.RemoveAll(x => x.mailId == m.mailId) == 0) { Error(s, m, 150); return; }
                SendMailList(s);
            });
            OnRole<Proto_C2S_Mail_Onekey_delete>((s, r, m) =>
            {
                // Read mail with nothing left to take.
                r.mails.RemoveAll(x => x.isread == 1 && (x.isgot == 1 || x.attachments.Count == 0));
                SendMailList(s);
            });
        }

        bool TakeMail(Session s, Proto_p_mail_info mail)
        {
            if (!Grant(s, mail.attachments.Select(a => new KeyValuePair<int, int>(a.itemId, a.itemNum)))) return false;
            mail.isgot = 1;
            mail.isread = 1;
            return true;
        }

        static void SendMailList(Session s)
        {
            var list = new Proto_S2C_Mail_Get_list();
            list.list.AddRange(s.role.mails.OrderByDescending(x => x.time).ThenByDescending(x => x.mailId));
            s.Send(list);
        }

        /// <summary>Mails a role (attachments: item ids, or money ids below 100); an online role hears of it at once.</summary>
        public void SendMail(Role to, string title, string content, List<Proto_p_mail_attachment_info> attachments)
        {
            var mail = new Proto_p_mail_info { mailId = ++m_nextMailId, title = title, content = content, time = Now };
            if (attachments != null) mail.attachments.AddRange(attachments);
            to.mails.Add(mail);
            SessionOf(to.id)?.Send(new Proto_S2C_Mail_Notice_new_mail { mail = mail });
        }

        // ---- chat ----

        void InitChat()
        {
            OnRole<Proto_C2S_Chat_Send_channel_chat>((s, r, m) =>
            {
                if (Gm(s, m.msg_content)) return;
                if ((m.msg_content ?? "").Length > CHAT_LENGTH) { Error(s, m, 251); return; }
                Team team = TeamOf(r);
                if (m.channel_type == ChatModel.MSG_TYPE_GUILD && r.guildId == 0) { Error(s, m, 607); return; }
                if (m.channel_type == ChatModel.MSG_TYPE_TEAM && team == null) { Error(s, m, 651); return; }
                // Channels (ChatModel): 1 world, 2 guild, 3 team, 5 team call, 6 system.
                IEnumerable<Session> to = Online();
                if (m.channel_type == ChatModel.MSG_TYPE_GUILD) to = to.Where(o => o.role.guildId == r.guildId);
                if (m.channel_type == ChatModel.MSG_TYPE_TEAM) to = to.Where(o => team.members.Contains(o.role.id));
                var line = new Proto_S2C_Chat_Broadcast_channel_chat_info
                {
                    channel_type = m.channel_type, send_roleid = r.id, send_role_name = r.name, send_role_viplv = r.vipLv,
                    send_role_lv = r.lv, send_proto_id = r.proto, msg_content = m.msg_content ?? "", voice_id = KeepVoice(m.voice_msg)
                };
                foreach (Session o in to) o.Send(line);
            });
            OnRole<Proto_C2S_Chat_Send_private_chat>((s, r, m) =>
            {
                Role t = RoleOf(m.recvId);
                if (t == null || t == r) { Error(s, m, 1400); return; }
                if ((m.msg_content ?? "").Length > CHAT_LENGTH) { Error(s, m, 251); return; }
                int voice = KeepVoice(m.voice_msg);
                var log = new Proto_chat_logger_info
                {
                    send_roleid = r.id, send_role_name = r.name, send_role_viplv = r.vipLv, send_role_lv = r.lv, send_proto_id = r.proto,
                    msg_content = m.msg_content ?? "", voice_id = voice, time = Now
                };
                Log(r, t.id, log);
                Log(t, r.id, log);
                Contact(r, t.id);
                Contact(t, r.id);
                Session other = SessionOf(t.id);
                if (other == null) { Error(s, m, 122); return; }  // kept in the history for later
                // The receiver files the line under its sender; the sender sees its own line come back (PrivateMsgView
                // shows a line from someone other than the open partner on the right).
                foreach (Session o in new[] { other, s })
                    o.Send(new Proto_S2C_Chat_Broadcast_private_chat_info
                    {
                        send_roleid = r.id, send_role_name = r.name, send_role_viplv = r.vipLv, send_role_lv = r.lv, send_proto_id = r.proto,
                        msg_content = log.msg_content, voice_id = voice, voice_msg = new List<sbyte>(m.voice_msg), time = log.time
                    });
            });
            OnRole<Proto_C2S_Chat_Get_voice_msg>((s, r, m) =>
            {
                if (!m_voices.TryGetValue(m.voice_id, out List<sbyte> voice)) { Error(s, m, 250); return; }
                s.Send(new Proto_S2C_Chat_Send_voice_msg { voice_id = m.voice_id, voice_msg = new List<sbyte>(voice) });
            });
            OnRole<Proto_C2S_Chat_Get_chat_logger>((s, r, m) =>
            {
                var reply = new Proto_S2C_Chat_Send_chat_logger();
                if (r.chatLogs.TryGetValue(m.recvId, out List<Proto_chat_logger_info> log)) reply.logger_list.AddRange(log);
                s.Send(reply);
            });
            OnRole<Proto_C2S_Chat_Clear_chat_logger>((s, r, m) =>
            {
                r.chatLogs.Remove(m.recvId);
                s.Send(new Proto_S2C_Chat_Ret_clear_chat_logger { recvId = m.recvId });
            });
        }

        /// <summary>Keeps a voice message for Get_voice_msg; its id, or 0 for none.</summary>
        int KeepVoice(List<sbyte> voice)
        {
            if (voice == null || voice.Count == 0) return 0;
            m_voices[++m_nextVoiceId] = new List<sbyte>(voice);
            return m_nextVoiceId;
        }

        static void Log(Role r, int partner, Proto_chat_logger_info line)
        {
            if (!r.chatLogs.TryGetValue(partner, out List<Proto_chat_logger_info> log)) r.chatLogs[partner] = log = new List<Proto_chat_logger_info>();
            log.Insert(0, line);
            if (log.Count > CHAT_LOG) log.RemoveAt(log.Count - 1);
        }

        static void Contact(Role r, int partner)
        {
            r.contacts.Remove(partner);
            r.contacts.Insert(0, partner);
            if (r.contacts.Count > CONTACTS) r.contacts.RemoveAt(r.contacts.Count - 1);
        }

        // ---- teams ----

        void InitTeam()
        {
            OnRole<Proto_C2S_Team_Create_team>((s, r, m) =>
            {
                if (TeamOf(r) != null) { Error(s, m, 654); return; }
                Team t = NewTeam(r);
                s.Send(new Proto_S2C_Team_Create_result { team_id = t.id });
                SendTeam(t);
            });
            OnRole<Proto_C2S_Team_Join>((s, r, m) => JoinTeam(s, m, m.team_id));
            OnRole<Proto_C2S_Team_Invite_response>((s, r, m) =>
            {
                if (m.result == 1) JoinTeam(s, m, m.team_id);
            });
            OnRole<Proto_C2S_Team_Match>((s, r, m) =>
            {
                // Into the fullest team with room, or a new one.
                if (TeamOf(r) != null) { Error(s, m, 654); return; }
                Team t = teams.Values.Where(x => x.members.Count < TEAM_SIZE).OrderByDescending(x => x.members.Count).FirstOrDefault() ?? NewTeam(r);
                if (!t.members.Contains(r.id)) t.members.Add(r.id);
                s.Send(new Proto_S2C_Team_Match_result { type = 1, team_id = t.id });
                SendTeam(t);
            });
            OnRole<Proto_C2S_Team_Quit_team>((s, r, m) =>
            {
                Team t = TeamOf(r);
                if (t == null) { Error(s, m, 651); return; }
                LeaveTeam(r, t);
            });
            OnRole<Proto_C2S_Team_Kick_role>((s, r, m) =>
            {
                Team t = TeamOf(r);
                if (t == null) { Error(s, m, 651); return; }
                if (t.captain != r.id) { Error(s, m, 657); return; }
                if (!t.members.Contains(m.role_id) || m.role_id == r.id) { Error(s, m, 661); return; }
                LeaveTeam(RoleOf(m.role_id), t);
            });
            OnRole<Proto_C2S_Team_Swap_captain>((s, r, m) =>
            {
                Team t = TeamOf(r);
                if (t == null) { Error(s, m, 651); return; }
                if (t.captain != r.id) { Error(s, m, 657); return; }
                if (!t.members.Contains(m.target_role_id)) { Error(s, m, 661); return; }
                t.captain = m.target_role_id;
                SendTeam(t);
            });
            OnRole<Proto_C2S_Team_Invite_role>((s, r, m) =>
            {
                Team t = TeamOf(r);
                Role target = RoleOf(m.role_id);
                if (t == null) { Error(s, m, 651); return; }
                if (target == null) { Error(s, m, 1400); return; }
                Session other = SessionOf(target.id);
                if (other == null) { Error(s, m, 662); return; }
                if (TeamOf(target) != null) { Error(s, m, 654); return; }
                if (t.members.Count >= TEAM_SIZE) { Error(s, m, 656); return; }
                other.Send(new Proto_S2C_Team_Send_invite { role_id = r.id, role_name = r.name, team_id = t.id, sceneProto_id = t.sceneProtoId });
            });
            OnRole<Proto_C2S_Team_Get_friend_list>((s, r, m) =>
            {
                // Whom one may invite: type 1 online friends, 2 online guild members, any other the online players
                // of one's scene; none already in a team.
                IEnumerable<Role> who = Online().Select(o => o.role).Where(o => o != r && TeamOf(o) == null);
                if (m.type == 1) who = who.Where(o => r.friends.Contains(o.id));
                else if (m.type == 2) who = who.Where(o => r.guildId != 0 && o.guildId == r.guildId);
                else who = who.Where(o => o.sceneId == r.sceneId);
                var reply = new Proto_S2C_Team_Friend_list { type = m.type };
                reply.friend_list.AddRange(who.Select(TeamRole));
                s.Send(reply);
            });
        }

        Team TeamOf(Role r) => teams.Values.FirstOrDefault(t => t.members.Contains(r.id));

        Team NewTeam(Role captain)
        {
            var t = new Team { id = ++m_nextTeamId, captain = captain.id };
            t.members.Add(captain.id);
            teams[t.id] = t;
            return t;
        }

        void JoinTeam(Session s, ProtoBase request, int teamId)
        {
            Team t;
            if (!teams.TryGetValue(teamId, out t)) { Error(s, request, 652); return; }
            if (TeamOf(s.role) != null) { Error(s, request, 654); return; }
            if (t.members.Count >= TEAM_SIZE) { Error(s, request, 656); return; }
            t.members.Add(s.role.id);
            s.Send(new Proto_S2C_Team_Join_result { result = 1 });
            SendTeam(t);
        }

        void LeaveTeam(Role r, Team t)
        {
            t.members.Remove(r.id);
            SessionOf(r.id)?.Send(new Proto_S2C_Team_Team_info());
            if (t.members.Count == 0) { teams.Remove(t.id); return; }
            if (t.captain == r.id) t.captain = t.members[0];
            SendTeam(t);
        }

        /// <summary>A member as the team lists show it: status 1 online, 3 gone (TeamModel.IsMemberFire).</summary>
        Proto_p_team_role_info TeamRole(Role r)
        {
            return new Proto_p_team_role_info
            {
                role_id = r.id, role_name = r.name, role_lv = r.lv, vip_lv = r.vipLv, role_proto = r.proto,
                role_status = (sbyte)(SessionOf(r.id) != null ? 1 : 3), power = r.btscore
            };
        }

        void SendTeam(Team t)
        {
            var info = new Proto_S2C_Team_Team_info { team_id = t.id, sceneProto_id = t.sceneProtoId, captain = t.captain };
            info.role_list.AddRange(t.members.Select(RoleOf).Where(x => x != null).Select(TeamRole));
            foreach (int id in t.members) SessionOf(id)?.Send(info);
        }

        // ---- guild invitations, arena ----

        void InitGuildAndArena()
        {
            // Guilds live only on their members (guild id and name): the client has no way to found one, so a guild
            // exists while some role belongs to it.
            OnRole<Proto_C2S_Guild_Join>((s, r, m) =>
            {
                if (r.guildId != 0) { Error(s, m, 601); return; }
                Role member = roles.Values.FirstOrDefault(o => o.guildId == m.guild_id && m.guild_id != 0);
                if (member == null) { Error(s, m, 604); return; }
                r.guildId = member.guildId;
                r.guildName = member.guildName;
                TaskEvent(s, 31, r.guildId);  // SRV_TASK_JOIN_GUILD
            });
            OnRole<Proto_C2S_Guild_ReqInvite>((s, r, m) =>
            {
                Role t = RoleOf(m.role_id);
                if (r.guildId == 0) { Error(s, m, 607); return; }
                if (t == null) { Error(s, m, 1400); return; }
                if (t.guildId != 0) { Error(s, m, 601); return; }
                Session other = SessionOf(t.id);
                if (other == null) { Error(s, m, 122); return; }
                t.guildInviter = r.id;
                other.Send(new Proto_S2C_Guild_RetNotifyInvite { role_id = r.id, role_name = r.name, guild_id = r.guildId, guild_name = r.guildName, update_time = Now });
            });
            OnRole<Proto_C2S_Guild_ReqAgreeInvite>((s, r, m) =>
            {
                Role inviter = RoleOf(m.role_id);
                if (r.guildInviter != m.role_id || inviter == null || inviter.guildId == 0) { Error(s, m, 617); return; }
                if (r.guildId != 0) { Error(s, m, 601); return; }
                r.guildInviter = 0;
                r.guildId = inviter.guildId;
                r.guildName = inviter.guildName;
                TaskEvent(s, 31, r.guildId);
            });

            OnRole<Proto_C2S_Arena_ReqArenaInfo>((s, r, m) =>
            {
                int rank = ArenaRank(r);
                var reply = new Proto_S2C_Arena_RetArenaInfo
                {
                    fightNum = (sbyte)r.arenaBought, awardTime = r.arenaAwardTime, myRank = rank, freeFightNum = (sbyte)Math.Max(0, ARENA_FREE - r.arenaFights),
                    fightCdTime = r.arenaLastFight, awardRank = r.arenaAwardRank
                };
                // The first three and the five just above: whom one may look at and challenge.
                foreach (int i in Enumerable.Range(0, 3).Concat(Enumerable.Range(rank - 6, 5)).Where(i => i >= 0 && i < rank - 1).Distinct().OrderBy(i => i))
                {
                    Role o = RoleOf(arena[i]);
                    if (o == null) continue;
                    reply.playerlist.Add(new Proto_arenaplayer
                    {
                        ranking = i + 1, roleId = o.id, roleProto = o.proto, roleName = o.name, lv = o.lv, combat = o.btscore, p_human_avatar_info = Avatar(o)
                    });
                }
                reply.reportlist.AddRange(r.arenaReports);
                s.Send(reply);
            });
            OnRole<Proto_C2S_Arena_ReqGetAward>((s, r, m) =>
            {
                // Once a day; plain reward: 100 honour, and 1000 more divided by the rank.
                if (r.arenaAwardTime != 0 && DateTimeOffset.FromUnixTimeSeconds(r.arenaAwardTime).LocalDateTime.Date == DateTime.Now.Date) { Error(s, m, 1101); return; }
                int rank = ArenaRank(r);
                r.arenaAwardRank = rank;
                r.arenaAwardTime = Now;
                Gain(s, HONOR_GOLD, 100 + 1000 / rank);
                s.Send(new Proto_S2C_Arena_RetGetAward { time = r.arenaAwardTime });
            });
            OnRole<Proto_C2S_Arena_ReqClearCd>((s, r, m) =>
            {
                if (!PayDiamonds(s, ARENA_PRICE)) { Error(s, m, 126); return; }
                r.arenaLastFight = 0;
                s.Send(new Proto_S2C_Arena_RetClearCd { res = 1 });
            });
            OnRole<Proto_C2S_Arena_ReqAddFightNum>((s, r, m) =>
            {
                if (!PayDiamonds(s, ARENA_PRICE * (r.arenaBought + 1))) { Error(s, m, 126); return; }
                r.arenaBought++;
                s.Send(new Proto_S2C_Arena_RetAddFightNum { res = 1 });
            });
            OnRole<Proto_C2S_Arena_ReqRoleInfo>((s, r, m) =>
            {
                // The opponent of an offline fight, as SceneOfflinePK builds it: view, skills and attributes.
                Role t = RoleOf(m.roleId);
                if (t == null) { Error(s, m, 1400); return; }
                Dictionary<int, float> attrs = Attrs(t);
                RoleProtoVo proto = Tables.Find<RoleProtoVo>("roleProto_conf", v => v.protoId == t.proto);
                var reply = new Proto_S2C_Arena_RetRoleInfo
                {
                    human_obj = new Proto_p_human_obj_view_info
                    {
                        roleId = t.id, career = t.proto, lv = t.lv, roleName = t.name, sceneProto = t.sceneId, posX = t.x, posY = t.y, posZ = t.z,
                        avatar = Avatar(t), force = 12, speed = attrs.TryGetValue(6, out float speed) ? speed : 0,
                        maxhp = (int)(attrs.TryGetValue(1, out float hp) ? hp : 0), curhp = (int)hp,
                        gun1 = (short)(Equip(t, 1009)?.protoId ?? proto?.equip109 ?? 0), gun2 = (short)(Equip(t, 1010)?.protoId ?? proto?.equip110 ?? 0),
                        guildName = t.guildName
                    }
                };
                reply.skill_info.AddRange(t.skills.Select(k => new Proto_skillInfo { skillId = k.Key, lv = (short)k.Value }));
                reply.attrFixed.AddRange(attrs.Select(a => new Proto_attr { id = (sbyte)a.Key, val = a.Value }));
                s.Send(reply);
            });
        }

        int ArenaRank(Role r)
        {
            if (!arena.Contains(r.id)) arena.Add(r.id);
            return arena.IndexOf(r.id) + 1;
        }
    }
}
