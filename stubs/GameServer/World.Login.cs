// Part of the game-server stand-in: the login module (1): account login with its role list, role creation, role
// selection with the role's base info, reconnect and heartbeat; and the first requests a client sends after it enters
// (role panel, bag, skills; stage progress is the task module's).
using System;
using System.Linq;

namespace GameServer
{
    public partial class World
    {
        void InitLogin()
        {
            On<Proto_C2S_Login_Login>((s, m) =>
            {
                // A second login of the account tells the first link it was logged in elsewhere and takes its role
                // out of view.
                foreach (Session o in m_sessions.Where(o => o != s && o.account == m.acc).ToList())
                {
                    Error(o, m, 130);
                    ViewOut(o);
                    o.role = null;
                    o.account = null;
                }
                s.account = m.acc;
                var reply = new Proto_S2C_Login_Login { unixtime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                foreach (Role r in roles.Values.Where(r => r.account == m.acc))
                    reply.login_info.Add(new Proto_p_login_info { roleId = r.id, roleProto = r.proto, roleName = r.name, lv = r.lv });
                s.Send(reply);
                // The server's notice (its own notice.txt), which the client keeps for its notice window.
                s.Send(new Proto_S2C_Login_Send_notice { notice = Tables.Own("notice.txt")?.Trim() ?? "" });
            });
            On<Proto_C2S_Login_CreateRole>((s, m) =>
            {
                string account = string.IsNullOrEmpty(m.acc) ? s.account : m.acc;
                if (string.IsNullOrEmpty(m.roleName) || roles.Values.Any(r => r.name == m.roleName))
                {
                    s.Send(new Proto_S2C_Login_RetCreateRole { succ = 0, reason = "name taken" });
                    return;
                }
                NewRole(account, m.roleName, m.roleProto);
                s.Send(new Proto_S2C_Login_RetCreateRole { succ = 1, reason = "" });
            });
            On<Proto_C2S_Login_Select_role>((s, m) =>
            {
                Role r;
                if (!roles.TryGetValue(m.roleId, out r) || r.account != s.account)
                    return;
                s.role = r;
                r.guid = Guid.NewGuid().ToString("N");
                r.packetsReceived = 0;
                s.Send(new Proto_S2C_Login_RoleBaseInfo
                {
                    roleId = r.id, roleProto = r.proto, roleName = r.name, lv = r.lv, mapId = r.sceneId,
                    posX = r.x, posY = r.y, posZ = r.z, realGold = r.realGold, bindGold = r.bindGold, gold = r.gold,
                    honorGold = r.honorGold, vigour = r.vigour, guildGold = r.guildGold, expr = r.exp,
                    guid = r.guid, guild_name = "", avatar = Avatar(r)
                });
            });
            On<Proto_C2S_Login_Heart>((s, m) =>
                s.Send(new Proto_S2C_Login_Heart { serverTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() }));
            // A reconnect names the session guid given at role selection; the answer says how many of the client's
            // numbered packets arrived, so the client resends the rest. The others in the role's scene, who saw it
            // leave with its link, see it again.
            On<Proto_C2S_Login_Reconnect>((s, m) =>
            {
                Role r = roles.Values.FirstOrDefault(o => o.guid != null && o.guid == m.guid);
                if (r != null)
                {
                    s.role = r;
                    s.account = r.account;
                }
                s.Send(new Proto_S2C_Login_RetReconnect { ifSucc = r == null ? 0 : 1, cid = r == null ? 0 : r.packetsReceived });
                if (r != null && r.viewSceneId == 0) ViewIn(s);
            });
            On<Proto_C2S_Role_ReqRolePanel>((s, m) =>
            {
                Role r;
                if (!roles.TryGetValue(m.roleId, out r)) return;
                var reply = new Proto_S2C_Role_RetRolePanel { roleId = r.id, roleProto = r.proto, lv = r.lv };
                reply.itemList.AddRange(r.equips);
                s.Send(reply);
            });
            On<Proto_C2S_Bag_ReqBagInfo>((s, m) =>
            {
                var reply = new Proto_S2C_Bag_RetBagInfo();
                reply.itemList.AddRange(s.role.bag);
                s.Send(reply);
            });
            On<Proto_C2S_Role_ReqRoleSkill>((s, m) =>
            {
                var reply = new Proto_S2C_Role_RetRoleSkill();
                foreach (var kv in s.role.skills)
                    reply.skillList.Add(new Proto_skillInfo { skillId = kv.Key, lv = (short)kv.Value });
                s.Send(reply);
            });
        }
    }
}
