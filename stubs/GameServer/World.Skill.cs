// Part of the game-server stand-in: the skill broadcasts of the scene module (2). A client casts, shoots, blinks and
// summons by itself and tells the server; the server hands each cast to the others in the same scene as the message
// the client reads for it (Skill_use, Skill_shoot, Skill_move, Skill_summon), with the caster's id: the role's own for a
// player's cast, the object's for one the judge runs. A player's hit reported to the judge (Skill_impact) goes out with
// the player's id, and the judge's settled attributes (Judge_attr_change) to the others; each client keeps only what
// concerns it (the judge the hits and summons, the others the attributes). The use log is taken without answer.
using System.Linq;

namespace GameServer
{
    public partial class World
    {
        void InitSkill()
        {
            OnRole<Proto_C2S_Scene_Player_skill_use>((s, r, m) => ToOthers(s, Relay<Proto_S2C_Scene_Skill_use>(m, r.id)));
            OnRole<Proto_C2S_Scene_Obj_skill_use>((s, r, m) => ToOthers(s, Relay<Proto_S2C_Scene_Skill_use>(m, m.gid)));
            OnRole<Proto_C2S_Scene_Player_skill_shoot>((s, r, m) => ToOthers(s, Relay<Proto_S2C_Scene_Skill_shoot>(m, r.id)));
            OnRole<Proto_C2S_Scene_Obj_skill_shoot>((s, r, m) => ToOthers(s, Relay<Proto_S2C_Scene_Skill_shoot>(m, m.gid)));
            OnRole<Proto_C2S_Scene_Player_skill_move>((s, r, m) =>
            {
                if (m.mapId != r.sceneId) return;
                ToOthers(s, Relay<Proto_S2C_Scene_Skill_move>(m, r.id));
            });
            OnRole<Proto_C2S_Scene_Obj_skill_move>((s, r, m) => ToOthers(s, Relay<Proto_S2C_Scene_Skill_move>(m, m.gid)));
            OnRole<Proto_C2S_Scene_Player_skill_summon>((s, r, m) => ToOthers(s, Relay<Proto_S2C_Scene_Skill_summon>(m, r.id)));
            OnRole<Proto_C2S_Scene_Skill_impact>((s, r, m) =>
            {
                var msg = Relay<Proto_S2C_Scene_Skill_impact>(m, 0);
                msg.roleId = r.id;
                ToOthers(s, msg);
            });
            OnRole<Proto_C2S_Scene_Judge_attr_change>((s, r, m) => ToOthers(s, Relay<Proto_S2C_Scene_Judge_attr_change>(m, 0)));
            OnRole<Proto_C2S_Scene_Skill_use_log>((s, r, m) => { });
        }

        void ToOthers(Session s, ProtoBase msg)
        {
            foreach (Session o in Others(s)) o.Send(msg);
        }

        /// <summary>The server message of a client's skill message: the fields of the same name, and the caster's id.</summary>
        static T Relay<T>(ProtoBase request, int gid) where T : ProtoBase, new()
        {
            var msg = new T();
            var from = ProtoCodec.Fields(request.GetType());
            foreach (var f in ProtoCodec.Fields(typeof(T)))
            {
                var src = from.FirstOrDefault(o => o.Name == f.Name && o.FieldType == f.FieldType);
                if (src != null) f.SetValue(msg, src.GetValue(request));
                else if (f.Name == "gid" && f.FieldType == typeof(int)) f.SetValue(msg, gid);
            }
            return msg;
        }
    }
}
