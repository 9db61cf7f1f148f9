// Part of the game-server stand-in: what the scene module (2) answers as roles meet in a scene: the view of the other
// roles and their fighting attributes (Get_viewin, sent by a client once its scene is loaded: the others to the
// newcomer, the newcomer to the others), their leaving the view (View_out, when a session ends or its role shows itself
// in another scene), the moves and stops of a role relayed to the others in its scene with the mover's id (its place
// kept in the role), and the clock check that lets the client measure its lag to the server (Tick_check, the server's
// clock in milliseconds beside the client's own).
using System;
using System.Linq;

namespace GameServer
{
    public partial class Role
    {
        public short viewSceneId;                     // the scene whose others see the role, 0 before it is seen
    }

    public partial class World
    {
        void InitCity()
        {
            On<Proto_C2S_Scene_Get_viewin>((s, m) =>
            {
                if (s.role == null) return;
                ViewIn(s);
            });
            On<Proto_C2S_Scene_Player_move>((s, m) =>
            {
                Role r = s.role;
                if (r == null || m.mapId != r.sceneId) return;
                r.x = m.posX; r.y = m.posY; r.z = m.posZ;
                var echo = new Proto_S2C_Scene_Player_move
                {
                    roleId = r.id, moveDircX = m.moveDircX, moveDircZ = m.moveDircZ, posX = m.posX, posY = m.posY, posZ = m.posZ, tick = m.tick
                };
                foreach (Session o in Others(s)) o.Send(echo);
            });
            On<Proto_C2S_Scene_Player_move_stop>((s, m) =>
            {
                Role r = s.role;
                if (r == null || m.mapId != r.sceneId) return;
                r.x = m.posX; r.y = m.posY; r.z = m.posZ;
                var echo = new Proto_S2C_Scene_Player_move_stop { roleId = r.id, posX = m.posX, posY = m.posY, posZ = m.posZ, tick = m.tick };
                foreach (Session o in Others(s)) o.Send(echo);
            });
            On<Proto_C2S_Scene_Tick_check>((s, m) =>
                s.Send(new Proto_S2C_Scene_Tick_check { csend = m.csend, ssend = Environment.TickCount & int.MaxValue }));
        }

        partial void OnLeave(Session s)
        {
            ViewOut(s);
        }

        /// <summary>Shows the others in the session's scene to it, and its role to them.</summary>
        void ViewIn(Session s)
        {
            if (s.role.viewSceneId != s.role.sceneId) ViewOut(s);
            var reply = new Proto_S2C_Scene_Human_viewin();
            reply.humanObjView.AddRange(Others(s).Select(o => View(o.role)));
            s.Send(reply);
            foreach (Session o in Others(s)) s.Send(FightAttrs(o.role));
            var newcomer = new Proto_S2C_Scene_Human_viewin();
            newcomer.humanObjView.Add(View(s.role));
            foreach (Session o in Others(s)) { o.Send(newcomer); o.Send(FightAttrs(s.role)); }
            s.role.viewSceneId = s.role.sceneId;
        }

        /// <summary>Takes the session's role out of the view of the others in the scene they saw it in.</summary>
        void ViewOut(Session s)
        {
            Role r = s.role;
            if (r == null || r.viewSceneId == 0) return;
            var msg = new Proto_S2C_Scene_View_out { roleId = r.id };
            foreach (Session o in m_sessions.Where(o => o != s && o.role != null && o.role.sceneId == r.viewSceneId))
                o.Send(msg);
            r.viewSceneId = 0;
        }

        /// <summary>A role's attributes as the others in its scene fight it (Player_attr): ids from 100 on are percent ones,
        /// as in the role's own AttrNotice.</summary>
        static Proto_S2C_Scene_Player_attr FightAttrs(Role r)
        {
            var msg = new Proto_S2C_Scene_Player_attr { roleId = r.id };
            foreach (var a in Attrs(r))
                (a.Key < 100 ? msg.attrFixed : msg.attrPercent).Add(new Proto_attr { id = (sbyte)(a.Key % 100), val = a.Value });
            return msg;
        }

        /// <summary>A role as the others in its scene see it: body, weapons, place, life and speed.</summary>
        static Proto_p_human_obj_view_info View(Role r)
        {
            var attrs = Attrs(r);
            RoleProtoVo proto = Tables.Find<RoleProtoVo>("roleProto_conf", v => v.protoId == r.proto);
            attrs.TryGetValue(1, out float hp);
            attrs.TryGetValue(6, out float speed);
            return new Proto_p_human_obj_view_info
            {
                roleId = r.id, career = r.proto, lv = r.lv, roleName = r.name, sceneProto = r.sceneId, posX = r.x, posY = r.y, posZ = r.z,
                avatar = Avatar(r), force = Force(r), speed = speed, maxhp = (int)hp, curhp = (int)hp,
                gun1 = (short)(Equip(r, 1009)?.protoId ?? proto?.equip109 ?? 0), gun2 = (short)(Equip(r, 1010)?.protoId ?? proto?.equip110 ?? 0),
                guildName = r.guildName ?? ""
            };
        }
    }
}
