// Part of the game-server stand-in: the solo fights of the scene module (2) and the tower climb (20). A role enters a
// dungeon of scene_conf (ReqEnterDungeon, or the console's "$$enter_scene <id>") and leaves it for the city it came from.
// The client runs the fight and reports: an object's death (the main role's starts the relive countdown of the scene's
// resurTime, a monster's drops the item its monster_conf dropid names), the pick of a drop (into the bag), a relive
// (in place, paid in diamonds, at most relive_num times; giving up instead loses the dungeon), the victory (stars:
// cleared, no death, within tmlimit; the scene's passAward and the scene_award_conf award of the star count: 3 S, 2 A,
// 1 B) or the failure. The tower's floors are the scenes of pata_conf in pataId order; a cleared floor opens the next, a
// lost fight keeps the boss's HP.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Role
    {
        public Dungeon dungeon;                       // the solo fight the role is in, null in a city
        public short citySceneId;                     // where the role goes back to from a dungeon
        public float cityX, cityY, cityZ;
        public sbyte pataLevel;                       // tower floors cleared
        public sbyte pataResets, pataEnters;          // today's
        public int pataBossHp = World.PATA_FULL_HP;   // the next floor boss's HP, per 10000 of its maximum
        public int pataDay;                           // the day the counters above belong to
    }

    /// <summary>A role's run through one dungeon.</summary>
    public class Dungeon
    {
        public SceneVo scene;
        public int started;                           // unix seconds
        public int deaths, relives;
        public bool dead, over;
        public float deadX, deadY, deadZ;
        public short nextTag;
        public readonly HashSet<int> killed = new HashSet<int>();                         // sceneobj orders
        public readonly Dictionary<short, Proto_p_drop_info> drops = new Dictionary<short, Proto_p_drop_info>();
        public readonly List<Proto_p_award_info> picked = new List<Proto_p_award_info>();
    }

    public partial class World
    {
        public const int PATA_FULL_HP = 10000;
        const int PATA_TYPE = 1, PATA_RESETS = 1;     // plain: the tower of pata_conf type 1, one reset a day
        const int RELIVE_RE_ENTER = 0, RELIVE_HOLD_ON = 1;

        void InitDungeon()
        {
            OnGm("enter_scene", (s, args) =>
            {
                SceneVo vo = s.role == null || args.Length < 2 ? null : SceneOf(int.Parse(args[1]));
                if (vo != null) ToScene(s, vo);
            });
            OnRole<Proto_C2S_Scene_Enter_dungeon>((s, r, m) =>
            {
                if (r.dungeon != null) { Error(s, m, 506); return; }
                SceneVo vo = SceneOf(m.sceneProto);
                if (vo == null || !IsSolo(vo.stype) || vo.stype == SCENE_PVE_PATA) { Error(s, m, vo == null ? 512 : 508); return; }
                if (r.lv < vo.enterlv) { Error(s, m, 113); return; }
                if (Tables.Numbers(vo.prescene).Any(id => id > 0 && !r.stages.Any(p => p.sceneId == (int)id))) { Error(s, m, 507); return; }
                if (!Pay(s, VIGOUR, vo.vigour)) { Error(s, m, 403); return; }
                ToScene(s, vo);
            });
            OnRole<Proto_C2S_Scene_Leave_dungeon>((s, r, m) =>
            {
                if (r.dungeon == null) return;
                ToScene(s, SceneOf(r.citySceneId), r.cityX, r.cityY, r.cityZ);
            });
            OnRole<Proto_C2S_Scene_Obj_die>((s, r, m) =>
            {
                // In a PvP fight the judge's deaths go to the others (World.Pvp.cs).
                if (r.pvp != null) { ToFight(r.pvp, Relay<Proto_S2C_Scene_Obj_die>(m, m.gid), r.id); return; }
                Dungeon d = r.dungeon;
                if (d == null || d.over) return;
                if (m.gid == r.id)
                {
                    if (d.dead) return;
                    d.dead = true;
                    d.deaths++;
                    d.deadX = m.posX; d.deadY = m.posY; d.deadZ = m.posZ;
                    s.Send(new Proto_S2C_Scene_Relive_countdown { roleId = r.id, countdown = (int)d.scene.resurTime });
                    return;
                }
                SceneObjVo obj = Tables.Find<SceneObjVo>("sceneobj_conf", v => v.sceneid == d.scene.protoid && v.order == m.index);
                if (obj == null || obj.otype != EntityType.Monster || !d.killed.Add(obj.order)) return;
                TaskEvent(s, (int)Proto_p_task_event.SRV_TASK_COPY_KILL_SPECFIX_MONSTER, obj.protoid);
                TaskEvent(s, (int)Proto_p_task_event.SRV_TASK_COPY_KILL_MONSTER, d.scene.protoid);
                MonsterVo monster = Tables.Find<MonsterVo>("monster_conf", v => v.protoid == obj.protoid);
                if (monster == null || monster.dropid <= 0) return;
                // Plain: a monster drops one of the item (or money, below 100) its dropid names.
                var drop = new Proto_p_drop_info { objTag = ++d.nextTag, itemProto = monster.dropid, itemCnt = 1, roleId = r.id };
                d.drops[drop.objTag] = drop;
                var msg = new Proto_S2C_Scene_Item_drop { posX = m.posX, posY = m.posY, posZ = m.posZ };
                msg.drops.Add(drop);
                s.Send(msg);
            });
            OnRole<Proto_C2S_Scene_Item_pick>((s, r, m) =>
            {
                Proto_p_drop_info drop = null;
                if (r.dungeon == null || !r.dungeon.drops.TryGetValue(m.objTag, out drop)) { Error(s, m, r.dungeon == null ? 524 : 271); return; }
                var gain = new KeyValuePair<int, int>(drop.itemProto, drop.itemCnt);
                if (!CanAdd(r, new[] { gain })) { Error(s, m, 270); return; }
                r.dungeon.drops.Remove(m.objTag);
                r.dungeon.picked.Add(new Proto_p_award_info { itemProto = drop.itemProto, itemCnt = drop.itemCnt });
                var changes = new List<Proto_detailItemInfo>();
                if (drop.itemProto < 100) Gain(s, drop.itemProto, drop.itemCnt);
                else AddItem(r, drop.itemProto, drop.itemCnt, changes);
                SendChanges(s, changes);
                s.Send(new Proto_S2C_Scene_Item_pick { objTag = m.objTag });
            });
            OnRole<Proto_C2S_Scene_Player_relive>((s, r, m) =>
            {
                Dungeon d = r.dungeon;
                if (d == null || !d.dead || d.over) { Error(s, m, d == null ? 524 : d.over ? 504 : 1); return; }
                if (m.relive == RELIVE_RE_ENTER)
                {
                    Fail(s);
                    return;
                }
                // In place, for (relives + 1) times the diamonds of the scene type (as the client counts them).
                if (m.relive != RELIVE_HOLD_ON || d.relives >= d.scene.relive_num) { Error(s, m, m.relive != RELIVE_HOLD_ON ? 1 : 501); return; }
                if (!PayDiamonds(s, (d.relives + 1) * ReliveCost(d.scene.stype))) { Error(s, m, 126); return; }
                d.dead = false;
                d.relives++;
                s.Send(new Proto_S2C_Scene_Dungeon_info { sceneProto = (short)d.scene.protoid, relive = (sbyte)d.relives, isSingle = 1 });
                s.Send(new Proto_S2C_Scene_Player_relive { roleId = r.id, posX = d.deadX, posY = d.deadY, posZ = d.deadZ });
            });
            OnRole<Proto_C2S_Scene_Mission_fail>((s, r, m) =>
            {
                if (r.dungeon == null || r.dungeon.over || r.dungeon.scene.protoid != m.sceneProto) { Error(s, m, r.dungeon == null ? 524 : r.dungeon.over ? 504 : 525); return; }
                Fail(s);
            });
            OnRole<Proto_C2S_Scene_Single_victory>((s, r, m) =>
            {
                if (r.pvp != null) return;  // an offline PK's robot fell: its death has settled the fight (World.Pvp.cs)
                Dungeon d = r.dungeon;
                if (d == null || d.over || d.scene.protoid != m.sceneProto || d.dead) { Error(s, m, d == null ? 524 : d.over ? 504 : 525); return; }
                d.over = true;
                int condition = 1 | (d.deaths == 0 ? 2 : 0) | (d.scene.tmlimit <= 0 || Now - d.started <= d.scene.tmlimit ? 4 : 0);
                sbyte stars = (sbyte)((condition & 1) + (condition >> 1 & 1) + (condition >> 2 & 1));
                SceneAwardVo award = Tables.Find<SceneAwardVo>("scene_award_conf", v => v.sceneId == d.scene.protoid);
                var msg = new Proto_S2C_Scene_Single_victory { sceneProto = m.sceneProto, vicLv = stars, condition = (sbyte)condition };
                msg.awards.AddRange(Awards(d.scene.passAward));
                msg.drops.AddRange(d.picked);
                msg.vicLvAwards.AddRange(Awards(award == null ? null : stars == 3 ? award.awardS : stars == 2 ? award.awardA : award.awardB));
                if (!Grant(s, msg.awards.Concat(msg.vicLvAwards).Select(a => new KeyValuePair<int, int>(a.itemProto, a.itemCnt)))) { Error(s, m, 270); return; }
                s.Send(msg);
                StageCleared(s, m.sceneProto, stars);
                if (d.scene.stype != SCENE_PVE_PATA) return;
                r.pataLevel++;
                r.pataBossHp = PATA_FULL_HP;
                SendPataInfo(s);
            });

            OnRole<Proto_C2S_Pata_Get_info>((s, r, m) => SendPataInfo(s));
            OnRole<Proto_C2S_Pata_Pk>((s, r, m) =>
            {
                // The next floor: the one after those cleared.
                PataVo floor = PataFloors().ElementAtOrDefault(r.pataLevel);
                SceneVo vo = floor == null ? null : SceneOf(floor.sceneId);
                if (vo == null || r.dungeon != null) { Error(s, m, r.dungeon != null ? 506 : floor == null ? 955 : 951); return; }
                PataDay(r);
                r.pataEnters++;
                ToScene(s, vo);
            });
            OnRole<Proto_C2S_Pata_Reset>((s, r, m) =>
            {
                PataDay(r);
                if (r.pataResets >= PATA_RESETS || r.dungeon != null) { Error(s, m, r.dungeon != null ? 523 : 953); return; }
                r.pataResets++;
                r.pataLevel = 0;
                r.pataBossHp = PATA_FULL_HP;
                SendPataInfo(s);
            });
            OnRole<Proto_C2S_Pata_Sync_boss_hp>((s, r, m) =>
            {
                if (r.dungeon == null || r.dungeon.scene.stype != SCENE_PVE_PATA || m.max_hp <= 0) return;
                r.pataBossHp = Math.Max(0, (int)((long)m.hp * PATA_FULL_HP / m.max_hp));
            });
        }

        const int SCENE_CITY = 1, SCENE_PVE_PATA = 12;

        static SceneVo SceneOf(int id) => Tables.Find<SceneVo>("scene_conf", v => v.protoid == id);

        /// <summary>The solo fights (SCENE_TYPE 11 story, 12 tower, 20 elite, 21 hidden) the client runs alone.</summary>
        static bool IsSolo(int stype) => stype == SCENE_TYPE.SCENE_PVE_STORY || stype == SCENE_PVE_PATA || stype == SCENE_TYPE.SCENE_PVE_ELITE || stype == SCENE_TYPE.SCENE_PVE_HIDE;

        /// <summary>The diamonds of one relive in a scene type (the client's CopyAwardModel counts the same).</summary>
        static int ReliveCost(int stype) => stype == 20 ? 8 : stype == 21 ? 15 : 5;

        static void PataDay(Role r)
        {
            if (r.pataDay == Today) return;
            r.pataDay = Today;
            r.pataResets = 0;
            r.pataEnters = 0;
        }

        static List<PataVo> PataFloors() => Tables.Rows<PataVo>("pata_conf").Where(v => v.type == PATA_TYPE).OrderBy(v => v.pataId).ToList();

        static IEnumerable<Proto_p_award_info> Awards(string text) =>
            Tables.Pairs(text).Select(p => new Proto_p_award_info { itemProto = p.Key, itemCnt = p.Value });

        /// <summary>Moves the role into a scene: a solo fight starts a dungeon run (keeping the city to go back to), a
        /// city ends it. The place is the given one, else the scene's born point.</summary>
        void ToScene(Session s, SceneVo vo, float? x = null, float y = 0, float z = 0)
        {
            Role r = s.role;
            if (vo.stype == SCENE_CITY)
                r.dungeon = null;
            else if (IsSolo(vo.stype))
            {
                if (r.dungeon == null)
                {
                    r.citySceneId = r.sceneId;
                    r.cityX = r.x; r.cityY = r.y; r.cityZ = r.z;
                }
                r.dungeon = new Dungeon { scene = vo, started = Now };
                if (vo.stype == SCENE_PVE_PATA) SendPataInfo(s);  // the floor's boss takes its HP from it
                s.Send(new Proto_S2C_Scene_Dungeon_info { sceneProto = (short)vo.protoid, relive = 0, isSingle = 1 });
                TaskEvent(s, (int)Proto_p_task_event.SRV_TASK_ENTER_COPY, vo.protoid);
            }
            r.sceneId = (short)vo.protoid;
            r.x = x ?? vo.bornx; r.y = y; r.z = x == null ? vo.bornz : z;
            s.Send(new Proto_S2C_Scene_Enter_scene { sceneProto = r.sceneId, posX = r.x, posY = r.y, posZ = r.z, force = 11 });
        }

        void Fail(Session s)
        {
            Dungeon d = s.role.dungeon;
            d.over = true;
            s.Send(new Proto_S2C_Scene_Mission_fail { sceneProto = (short)d.scene.protoid });
        }

        void SendPataInfo(Session s)
        {
            Role r = s.role;
            PataDay(r);
            var msg = new Proto_S2C_Pata_Get_info
            {
                reset_count = r.pataResets, enter_count = r.pataEnters, role_hp_per = PATA_FULL_HP, cur_level = r.pataLevel, boss_hp_per = r.pataBossHp
            };
            msg.scene_list.AddRange(PataFloors().Select(v => v.sceneId));
            s.Send(msg);
        }
    }
}
