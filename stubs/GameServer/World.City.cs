// Part of the game-server stand-in: what the scene module (2) answers as a client enters the city: the view of the
// other roles in the same scene (Get_viewin) and the clock check that lets the client measure its lag to the server
// (Tick_check, the server's clock in milliseconds beside the client's own).
using System;
using System.Linq;

namespace GameServer
{
    public partial class World
    {
        void InitCity()
        {
            On<Proto_C2S_Scene_Get_viewin>((s, m) =>
            {
                if (s.role == null) return;
                var reply = new Proto_S2C_Scene_Human_viewin();
                reply.humanObjView.AddRange(Others(s).Select(o => View(o.role)));
                s.Send(reply);
            });
            On<Proto_C2S_Scene_Tick_check>((s, m) =>
                s.Send(new Proto_S2C_Scene_Tick_check { csend = m.csend, ssend = Environment.TickCount & int.MaxValue }));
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
                avatar = Avatar(r), force = 11, speed = speed, maxhp = (int)hp, curhp = (int)hp,
                gun1 = (short)(Equip(r, 1009)?.protoId ?? proto?.equip109 ?? 0), gun2 = (short)(Equip(r, 1010)?.protoId ?? proto?.equip110 ?? 0),
                guildName = r.guildName ?? ""
            };
        }
    }
}
