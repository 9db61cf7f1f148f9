// Part of the game-server stand-in: the PvP modes. A role signs up for a battle of battle_conf (Pvp_sign, or the
// console's "$$pvp [1v1|3v3|tower|5v5]") and waits; the server matches those waiting and takes them into the mode's
// scene, one side on the scene's born point (force 11), the other opposite it through the map's centre (force 12).
// - 1v1 (scene type 51): two roles; one who waits MATCH_WAIT seconds alone meets the copy of an offline role (or of a
//   robot of the server's own) in an offline PK (type 22), the fight an arena challenge (Arena_ReqPk, "$$pvp arena
//   [roleId]") also gives. A death ends a 1v1 (Pvp_Victory_1v1); an offline PK ends when one of the two dies or at the
//   client's time-out (Pvp_Pk_result); an arena win takes the rival's rank (Arena_SingleReport).
// - 3v3 (52): two to six roles dealt to the sides; a side whose members have all died or left loses (Pvp_Victory_3v3), at the
//   time limit the side with more kills wins.
// - Flag tower (53): one to six roles; each tower a side has taken (Read_done) scores a point a second, FLAG_WIN
//   points win (Tower_victory); leaving (Leave_award) lists what was won.
// - 5v5 base war (54): one to five players on the blue side, both sides filled with robots to ROBBASE_SIDE members
//   (Rob_info machine infos the clients' AI plays); a carrier tower read to its end (Read_begin, its progress growing by
//   its readTime until a Read_break) is held by the reader's side (Base_info); the side whose base tower falls
//   (Destroy_base) loses (Robbase_Victory); leaving (Leave_award) lists what was won.
// These scenes are synced: the first role of the fight is its judge, whose client adds the scene's objects, runs the AI
// and settles the blows; the server hands its objects, AI moves, buffs, deaths and carrier mounts to the others in the
// fight. Flag tower and base-war fighters rise again at their side's start after the scene's relive time (resurTime,
// resurRatio more a death, at most resurMaxTime). Each fight ends by leaving (Over_leave, "$$pvp leave") for the city.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public partial class Role
    {
        public PvpFight pvp;                          // the PvP fight the role is in (until it leaves), null elsewhere
        public int pvpQueue;                          // the battle id the role waits a match for, 0 when none
        public long pvpQueuedAt;                      // when it signed up (ms)
        public long pvpQueueOrder;                    // the sign-ups' order (several fall in one tick of the clock)
        public bool robot;                            // a role of the server's own, played by the clients' AI
    }

    /// <summary>One PvP fight: its scene, its fighters by side and what the mode counts.</summary>
    public class PvpFight
    {
        public int battleId;                          // battle_conf id signed up for; 0 for an arena challenge
        public SceneVo scene;
        public bool sync;                             // a judged scene (PvP types); an offline PK runs on its client alone
        public int judge;
        public long started;                          // ms
        public bool over;
        public int target;                            // offline PK: the role whose copy is fought
        public bool arena;
        public readonly Dictionary<int, sbyte> force = new Dictionary<int, sbyte>();       // every fighter's side
        public readonly List<int> humans = new List<int>();                               // fighters with a client
        public readonly Dictionary<int, short> kills = new Dictionary<int, short>();
        public readonly Dictionary<int, short> deaths = new Dictionary<int, short>();
        public readonly HashSet<int> down = new HashSet<int>();                             // dead, not up again
        public readonly Dictionary<int, long> reliveAt = new Dictionary<int, long>();
        public readonly List<Proto_S2C_Scene_Judge_addobj> objects = new List<Proto_S2C_Scene_Judge_addobj>();
        public readonly HashSet<int> informed = new HashSet<int>();                         // asked for the mode's info
        public readonly Dictionary<int, sbyte> towers = new Dictionary<int, sbyte>();       // flag tower gid: owner side
        public readonly Dictionary<sbyte, short> score = new Dictionary<sbyte, short> { { SIDE_A, 0 }, { SIDE_B, 0 } };
        public long scoredAt;
        public readonly Dictionary<int, List<Proto_p_award_info>> won = new Dictionary<int, List<Proto_p_award_info>>();   // flag tower, base war: by fighter
        public readonly Dictionary<int, CarrierTower> bases = new Dictionary<int, CarrierTower>();                        // base war: carrier towers by gid

        public const sbyte SIDE_A = 11, SIDE_B = 12;
        public IEnumerable<int> Side(sbyte side) => force.Where(p => p.Value == side).Select(p => p.Key);
        public int Kills(sbyte side) => Side(side).Sum(id => kills.TryGetValue(id, out short k) ? k : 0);
    }

    /// <summary>A carrier tower of the base war: the side reading or holding it, its holders and progress as the clients are
    /// told them, its tower5v5CarrierTower_conf row, and the role reading it (0 for none) since when (ms).</summary>
    public class CarrierTower
    {
        public Proto_p_5v5_info info;
        public Tower5v5CarrierTowerVo vo;
        public int reader;
        public long since;

        /// <summary>The progress now: what it had when the reading began, and maxProgress more each readTime seconds since.</summary>
        public short Progress(long now) => (short)(reader == 0 ? info.progress : Math.Min(vo.maxProgress, info.progress + (now - since) * vo.maxProgress / (vo.readTime * 1000)));
    }

    public partial class World
    {
        // Battle ids are the windows the competition panel opens for them (ModuleType).
        public const int BATTLE_1V1 = 100132, BATTLE_3V3 = 100129, BATTLE_FLAG_TOWER = 10062, BATTLE_5V5 = 100134;
        const int SCENE_OFFLINE_PK = 22, SCENE_1V1 = 51, SCENE_3V3 = 52, SCENE_FLAG_TOWER = 53, SCENE_5V5 = 54;
        static readonly Dictionary<int, int> s_battleScenes = new Dictionary<int, int>
        {
            { BATTLE_1V1, SCENE_1V1 }, { BATTLE_3V3, SCENE_3V3 }, { BATTLE_FLAG_TOWER, SCENE_FLAG_TOWER }, { BATTLE_5V5, SCENE_5V5 },
        };
        static readonly Dictionary<string, int> s_battleNames = new Dictionary<string, int>
        {
            { "1v1", BATTLE_1V1 }, { "3v3", BATTLE_3V3 }, { "tower", BATTLE_FLAG_TOWER }, { "5v5", BATTLE_5V5 },
        };
        public const int MATCH_WAIT = 3000;           // ms a sign-up waits for others before the fight starts with fewer
        const int SIDE_MAX = 3;                       // roles a side of a 3v3 or flag tower fight takes
        public const int ROBBASE_SIDE = 5;            // fighters a side of the base war is filled to
        public const int FLAG_WIN = 10;               // flag tower points that win
        public const int ARENA_CD = 600;              // seconds between two arena challenges
        Timer m_pvpClock;
        long m_signUps;

        static long Ms => Environment.TickCount64;

        void InitPvp()
        {
            OnGm("pvp", (s, args) =>
            {
                if (s.role == null) return;
                string what = args.Length > 1 ? args[1] : "1v1";
                if (what == "leave") LeavePvp(s);
                else if (what == "arena") Challenge(s, new Proto_C2S_Arena_ReqPk { roleId = args.Length > 2 ? int.Parse(args[2]) : ArenaRival(s.role) });
                else Sign(s, new Proto_C2S_Pvp_Pvp_sign { pvpType = s_battleNames.TryGetValue(what, out int id) ? id : int.Parse(what) });
            });
            OnRole<Proto_C2S_Pvp_Pvp_sign>((s, r, m) => Sign(s, m));
            OnRole<Proto_C2S_Pvp_Pvp_exit>((s, r, m) =>
            {
                bool queued = r.pvpQueue == m.pvpType && m.pvpType != 0;
                if (queued) r.pvpQueue = 0;
                s.Send(new Proto_S2C_Pvp_Pvp_exit { pvpType = m.pvpType, isSucc = (sbyte)(queued ? 1 : 0) });
            });
            OnRole<Proto_C2S_Arena_ReqPk>((s, r, m) => Challenge(s, m));
            OnRole<Proto_C2S_Pvp_Pk_result>((s, r, m) =>
            {
                if (r.pvp == null || r.pvp.over || r.pvp.scene.stype != SCENE_OFFLINE_PK) { Error(s, m, r.pvp != null && r.pvp.over ? 504 : 1); return; }
                EndOfflinePk(r.pvp, m.isWin == 1);
            });
            OnRole<Proto_C2S_Robbase_Player_dead>((s, r, m) => Dead(r, m.deadRoleId, m.killRoleId));
            OnRole<Proto_C2S_Scene_Over_leave>((s, r, m) => LeavePvp(s));

            // What the judge's client does for the whole fight, handed to the others in it.
            OnRole<Proto_C2S_Scene_Judge_addobj>((s, r, m) =>
            {
                PvpFight f = r.pvp;
                if (f == null || f.judge != r.id) return;
                var add = Relay<Proto_S2C_Scene_Judge_addobj>(m, m.gid);
                f.objects.Add(add);
                // A base-war fighter gets the objects once it has the sides (Rob_info), whose levels its client sets the towers by.
                foreach (int id in f.humans.Where(id => id != r.id && (f.scene.stype != SCENE_5V5 || f.informed.Contains(id)))) SessionOf(id)?.Send(add);
                if (m.otype == EntityType.FlagTower)
                {
                    f.towers[m.gid] = 0;
                    foreach (int id in f.informed) SessionOf(id)?.Send(FlagTowerInfo(f));
                }
                else if (m.otype == EntityType.CarrierTower)
                {
                    f.bases[m.gid] = new CarrierTower
                    {
                        info = new Proto_p_5v5_info { gid = m.gid },
                        vo = Tables.Find<Tower5v5CarrierTowerVo>("tower5v5CarrierTower_conf", v => v.protoId == m.protoid) ?? new Tower5v5CarrierTowerVo { maxProgress = 100, readTime = 3 }
                    };
                    SendBaseInfo(f);
                }
            });
            OnRole<Proto_C2S_Scene_Judge_removeobj>((s, r, m) =>
            {
                if (r.pvp == null || r.pvp.judge != r.id) return;
                r.pvp.objects.RemoveAll(o => o.index == m.index);
                ToFight(r.pvp, Relay<Proto_S2C_Scene_Judge_removeobj>(m, 0), r.id);
            });
            OnRole<Proto_C2S_Scene_Ai_move>((s, r, m) => ToFight(r.pvp, Relay<Proto_S2C_Scene_Ai_move>(m, 0), r.id));
            OnRole<Proto_C2S_Scene_Ai_move_stop>((s, r, m) => ToFight(r.pvp, Relay<Proto_S2C_Scene_Ai_move_stop>(m, 0), r.id));
            OnRole<Proto_C2S_Scene_Player_buff_on>((s, r, m) => ToFight(r.pvp, Relay<Proto_S2C_Scene_Player_buff_on>(m, 0), r.id));
            OnRole<Proto_C2S_Scene_Player_buff_off>((s, r, m) => ToFight(r.pvp, Relay<Proto_S2C_Scene_Player_buff_off>(m, 0), r.id));
            OnRole<Proto_C2S_Scene_On_carrier>((s, r, m) => ToFight(r.pvp, Relay<Proto_S2C_Scene_On_carrier>(m, 0), r.id));

            // Flag tower: the towers' owners and the sides' members, the judge's captures handed on.
            OnRole<Proto_C2S_Flagtower_Get_info>((s, r, m) =>
            {
                if (r.pvp == null || r.pvp.scene.stype != SCENE_FLAG_TOWER) { Error(s, m, 1); return; }
                r.pvp.informed.Add(r.id);
                s.Send(FlagTowerInfo(r.pvp));
            });
            OnRole<Proto_C2S_Flagtower_Read_begin>((s, r, m) =>
            {
                if (!Judging(r, SCENE_FLAG_TOWER)) return;
                ToFight(r.pvp, new Proto_S2C_Flagtower_Read_begin { tower_gid = m.tower_gid, role_id = m.role_id, begin_servertick = m.begin_servertick }, r.id);
            });
            OnRole<Proto_C2S_Flagtower_Read_break>((s, r, m) =>
            {
                if (!Judging(r, SCENE_FLAG_TOWER)) return;
                ToFight(r.pvp, new Proto_S2C_Flagtower_Read_break { tower_gid = m.tower_gid }, r.id);
            });
            OnRole<Proto_C2S_Flagtower_Read_done>((s, r, m) =>
            {
                PvpFight f = r.pvp;
                if (!Judging(r, SCENE_FLAG_TOWER) || !f.towers.ContainsKey(m.tower_gid) || (m.forceid != PvpFight.SIDE_A && m.forceid != PvpFight.SIDE_B)) return;
                f.towers[m.tower_gid] = (sbyte)m.forceid;
                ToFight(f, new Proto_S2C_Flagtower_Read_done { tower_gid = m.tower_gid, forceid = m.forceid }, r.id);
                var info = new Proto_S2C_Flagtower_Tower_info();
                info.towers.AddRange(f.towers.Select(t => new Proto_p_tower_info { gid = t.Key, force = t.Value }));
                ToFight(f, info);
            });
            OnRole<Proto_C2S_Flagtower_Leave_award>((s, r, m) =>
            {
                var award = new Proto_S2C_Flagtower_Leave_award();
                LeaveWithAward(s, m, SCENE_FLAG_TOWER, award, award.awards);
            });

            // Base war: the sides (robots with their machine infos) and the carrier towers, which the judge's reports of
            // their reading take; a fallen base ends it.
            OnRole<Proto_C2S_Robbase_Rob_info>((s, r, m) =>
            {
                if (r.pvp == null || r.pvp.scene.stype != SCENE_5V5) { Error(s, m, 1); return; }
                s.Send(new Proto_S2C_Robbase_Rob_info { sideA = RobTeam(r.pvp, PvpFight.SIDE_A), sideB = RobTeam(r.pvp, PvpFight.SIDE_B) });
                if (r.pvp.judge != r.id && r.pvp.informed.Add(r.id))
                    foreach (Proto_S2C_Scene_Judge_addobj add in r.pvp.objects) s.Send(add);
            });
            OnRole<Proto_C2S_Robbase_Read_begin>((s, r, m) =>
            {
                PvpFight f = r.pvp;
                if (!Judging(r, SCENE_5V5) || !f.bases.TryGetValue(m.base_gid, out CarrierTower tower) || !f.force.TryGetValue(m.role_id, out sbyte side)) return;
                tower.info.progress = tower.info.force == side ? tower.Progress(Ms) : (short)0;   // another side's reading starts over
                tower.info.force = side;
                tower.reader = m.role_id;
                tower.since = Ms;
                var begin = Relay<Proto_S2C_Robbase_Read_begin>(m, 0);
                begin.if_succ = 1;
                begin.force_id = side;
                ToFight(f, begin);
                SendBaseInfo(f);
            });
            OnRole<Proto_C2S_Robbase_Read_break>((s, r, m) =>
            {
                PvpFight f = r.pvp;
                if (!Judging(r, SCENE_5V5) || !f.bases.TryGetValue(m.base_gid, out CarrierTower tower) || tower.reader != m.role_id) return;
                tower.info.progress = tower.Progress(Ms);
                tower.reader = 0;
                ToFight(f, Relay<Proto_S2C_Robbase_Read_break>(m, 0));
                SendBaseInfo(f);
            });
            OnRole<Proto_C2S_Robbase_Leave_award>((s, r, m) =>
            {
                var award = new Proto_S2C_Robbase_Leave_award();
                LeaveWithAward(s, m, SCENE_5V5, award, award.awards);
            });
            OnRole<Proto_C2S_Robbase_Get_info>((s, r, m) =>
            {
                if (r.pvp == null || r.pvp.scene.stype != SCENE_5V5) { Error(s, m, 1); return; }
                r.pvp.informed.Add(r.id);
                s.Send(BaseInfo(r.pvp));
            });
            OnRole<Proto_C2S_Robbase_Destroy_base>((s, r, m) =>
            {
                PvpFight f = r.pvp;
                if (!Judging(r, SCENE_5V5) || f.over || (m.forceId != PvpFight.SIDE_A && m.forceId != PvpFight.SIDE_B)) return;
                EndFight(f, Other((sbyte)m.forceId));
            });

            m_pvpClock = new Timer(_ => { lock (sync) PvpTick(); }, null, 200, 200);
        }

        void StopPvp()
        {
            m_pvpClock?.Dispose();
        }

        /// <summary>Leaving a flag tower or base war fight with the list of what it won.</summary>
        void LeaveWithAward(Session s, ProtoBase request, int stype, ProtoBase answer, List<Proto_p_award_info> awards)
        {
            Role r = s.role;
            if (r.pvp == null || r.pvp.scene.stype != stype) { Error(s, request, 1); return; }
            if (r.pvp.won.TryGetValue(r.id, out List<Proto_p_award_info> won)) awards.AddRange(won);
            s.Send(answer);
            LeavePvp(s);
        }

        /// <summary>A role's side in the fight it is in (11 elsewhere).</summary>
        static sbyte Force(Role r) => r.pvp != null && r.pvp.force.TryGetValue(r.id, out sbyte f) ? f : PvpFight.SIDE_A;

        static sbyte Other(sbyte side) => side == PvpFight.SIDE_A ? PvpFight.SIDE_B : PvpFight.SIDE_A;

        bool Judging(Role r, int stype) => r.pvp != null && r.pvp.judge == r.id && r.pvp.scene.stype == stype;

        /// <summary>Sends to every fighter with a client but one.</summary>
        void ToFight(PvpFight f, ProtoBase msg, int except = 0)
        {
            if (f == null) return;
            foreach (int id in f.humans.Where(id => id != except)) SessionOf(id)?.Send(msg);
        }

        // ---- sign-up and matching ----

        void Sign(Session s, Proto_C2S_Pvp_Pvp_sign m)
        {
            Role r = s.role;
            bool ok = s_battleScenes.ContainsKey(m.pvpType) && Tables.Find<BattleTypeVo>("battle_conf", v => v.battleid == m.pvpType) != null
                && r.pvp == null && r.dungeon == null && r.pvpQueue == 0 && FightScene(m.pvpType) != null;
            if (ok)
            {
                r.pvpQueue = m.pvpType;
                r.pvpQueuedAt = Ms;
                r.pvpQueueOrder = ++m_signUps;
            }
            s.Send(new Proto_S2C_Pvp_Pvp_sign { pvpType = m.pvpType, isSucc = (sbyte)(ok ? 1 : 0), isCaptain = 0 });
            if (ok) Match(m.pvpType);
        }

        static SceneVo FightScene(int battleId) =>
            s_battleScenes.TryGetValue(battleId, out int stype) ? Tables.Find<SceneVo>("scene_conf", v => v.stype == stype) : null;

        /// <summary>Starts the fights the waiting roles make up (in the order they signed up).</summary>
        void Match(int battleId)
        {
            List<Role> waiting = roles.Values.Where(o => o.pvpQueue == battleId && SessionOf(o.id) != null).OrderBy(o => o.pvpQueueOrder).ToList();
            bool waited = waiting.Count > 0 && Ms - waiting[0].pvpQueuedAt >= MATCH_WAIT;
            switch (battleId)
            {
                case BATTLE_1V1:
                    if (waiting.Count >= 2) StartFight(battleId, waiting.Take(2).ToList());
                    else if (waited) StartOfflinePk(SessionOf(waiting[0].id), Opponent(waiting[0]), battleId);
                    break;
                case BATTLE_3V3:
                    if (waiting.Count >= 2 * SIDE_MAX || (waited && waiting.Count >= 2)) StartFight(battleId, waiting.Take(2 * SIDE_MAX).ToList());
                    break;
                case BATTLE_FLAG_TOWER:
                    if (waiting.Count >= 2 * SIDE_MAX || waited) StartFight(battleId, waiting.Take(2 * SIDE_MAX).ToList());
                    break;
                case BATTLE_5V5:
                    if (waiting.Count >= ROBBASE_SIDE || waited) StartFight(battleId, waiting.Take(ROBBASE_SIDE).ToList());
                    break;
            }
        }

        /// <summary>The roles dealt to the two sides in turn; the first is the judge. In the base war the players stand
        /// together on the blue side (12), the one its panels count as their own, and robots fill both sides.</summary>
        void StartFight(int battleId, List<Role> fighters)
        {
            SceneVo scene = FightScene(battleId);
            var f = new PvpFight { battleId = battleId, scene = scene, sync = true, judge = fighters[0].id, started = Ms, scoredAt = Ms };
            for (int i = 0; i < fighters.Count; i++)
            {
                f.force[fighters[i].id] = scene.stype == SCENE_5V5 || i % 2 == 1 ? PvpFight.SIDE_B : PvpFight.SIDE_A;
                f.humans.Add(fighters[i].id);
            }
            if (scene.stype == SCENE_5V5)
                foreach (sbyte side in new[] { PvpFight.SIDE_A, PvpFight.SIDE_B })
                    while (f.Side(side).Count() < ROBBASE_SIDE)
                    {
                        Role robot = Robot(fighters[0]);
                        f.force[robot.id] = side;
                        robot.pvp = f;
                        robot.sceneId = (short)scene.protoid;
                        Born(f, robot);
                    }
            foreach (Role r in fighters)
            {
                if (scene.stype == SCENE_1V1)
                    SessionOf(r.id).Send(RoleInfo(fighters.First(o => o != r), false));
                Enter(r, f);
            }
        }

        /// <summary>A role of the server's own like the given one (career and level), for a side or an offline PK.</summary>
        Role Robot(Role like)
        {
            Role robot = NewRole("", "", like.proto);
            robot.name = "机器人" + robot.id;
            robot.lv = like.lv;
            robot.robot = true;
            return robot;
        }

        /// <summary>The copy a lone 1v1 sign-up meets: the offline role nearest in level, else a robot.</summary>
        Role Opponent(Role r)
        {
            return roles.Values.Where(o => o != r && !o.robot && SessionOf(o.id) == null).OrderBy(o => Math.Abs(o.lv - r.lv)).FirstOrDefault() ?? Robot(r);
        }

        /// <summary>Where a fighter starts: its side's point (the second side opposite the first through the map's
        /// centre), the members of a side side by side.</summary>
        static void Born(PvpFight f, Role r)
        {
            sbyte side = f.force[r.id];
            int place = f.Side(side).ToList().IndexOf(r.id);
            float sign = side == PvpFight.SIDE_A ? 1 : -1;
            r.x = sign * f.scene.bornx + 1.5f * place;
            r.y = 0;
            r.z = sign * f.scene.bornz;
        }

        /// <summary>Takes a role into its fight's scene (remembering the city it comes from).</summary>
        void Enter(Role r, PvpFight f)
        {
            r.pvpQueue = 0;
            if (r.dungeon == null && r.pvp == null)
            {
                r.citySceneId = r.sceneId;
                r.cityX = r.x; r.cityY = r.y; r.cityZ = r.z;
            }
            r.pvp = f;
            r.sceneId = (short)f.scene.protoid;
            Born(f, r);
            Session s = SessionOf(r.id);
            s.Send(new Proto_S2C_Scene_Enter_scene
            {
                sceneProto = r.sceneId, posX = r.x, posY = r.y, posZ = r.z, force = Force(r), judger = (sbyte)(f.judge == r.id ? 1 : 0), sync = (sbyte)(f.sync ? 1 : 0)
            });
            foreach (Proto_S2C_Scene_Judge_addobj add in f.objects) s.Send(add);
        }

        /// <summary>What a 1v1 fighter is told of its opponent (the fight's head-up display reads it).</summary>
        static Proto_S2C_Pvp_RetRoleInfo RoleInfo(Role o, bool robot)
        {
            Proto_p_human_obj_view_info view = View(o);
            return new Proto_S2C_Pvp_RetRoleInfo
            {
                isRobot = (sbyte)(robot ? 1 : 0), roleBriefInfo = Brief(o), gun1 = view.gun1, gun2 = view.gun2, avatar = view.avatar, maxhp = view.maxhp
            };
        }

        // ---- offline PK and the arena ----

        /// <summary>The arena rival "$$pvp arena" challenges: the role ranked just above, else a robot put there.</summary>
        int ArenaRival(Role r)
        {
            int rank = ArenaRank(r);
            if (rank > 1) return arena[rank - 2];
            Role robot = Robot(r);
            arena.Insert(0, robot.id);
            return robot.id;
        }

        void Challenge(Session s, Proto_C2S_Arena_ReqPk m)
        {
            Role r = s.role;
            Role t = RoleOf(m.roleId);
            if (t == null || t == r) { Error(s, m, 1400); return; }
            if (r.pvp != null || r.dungeon != null || r.pvpQueue != 0) { Error(s, m, 121); return; }
            if (r.arenaFights >= ARENA_FREE + r.arenaBought) { Error(s, m, 1104); return; }
            if (r.arenaLastFight != 0 && Now - r.arenaLastFight < ARENA_CD) { Error(s, m, 1105); return; }
            ArenaRank(r);
            ArenaRank(t);
            r.arenaFights++;
            r.arenaLastFight = Now;
            StartOfflinePk(s, t, 0).arena = true;
        }

        /// <summary>An offline PK: the role against the copy of another, which its client plays (SceneOfflinePK).</summary>
        PvpFight StartOfflinePk(Session s, Role target, int battleId)
        {
            var f = new PvpFight
            {
                battleId = battleId, scene = Tables.Find<SceneVo>("scene_conf", v => v.stype == SCENE_OFFLINE_PK), judge = s.role.id, started = Ms, target = target.id
            };
            f.force[s.role.id] = PvpFight.SIDE_A;
            f.force[target.id] = PvpFight.SIDE_B;
            f.humans.Add(s.role.id);
            s.Send(RoleInfo(target, true));
            Enter(s.role, f);
            return f;
        }

        void EndOfflinePk(PvpFight f, bool won)
        {
            f.over = true;
            Role r = RoleOf(f.humans[0]), t = RoleOf(f.target);
            Session s = SessionOf(r.id);
            var result = new Proto_S2C_Pvp_Victory_1v1 { isWin = (sbyte)(won ? 1 : 0) };
            result.awards.AddRange(Award(s, f, won));
            s?.Send(result);
            if (!f.arena) return;
            // The report keeps the ranks the two held when the fight began; a win takes the rival's place above.
            int rank = ArenaRank(r), rival = ArenaRank(t);
            var report = new Proto_arenareport { roleId1 = r.id, roleName1 = r.name, rank1 = rank, roleId2 = t.id, roleName2 = t.name, rank2 = rival, time = Now, res = (sbyte)(won ? 1 : 0) };
            if (won && rival < rank)
            {
                arena[rank - 1] = t.id;
                arena[rival - 1] = r.id;
            }
            foreach (Role o in new[] { r, t })
            {
                o.arenaReports.Add(report);
                SessionOf(o.id)?.Send(new Proto_S2C_Arena_SingleReport
                {
                    roleId = o.id, myRank = ArenaRank(o), freeFightNum = (sbyte)Math.Max(0, ARENA_FREE - o.arenaFights), fightCdTime = o.arenaLastFight,
                    report = report, awardRank = o.arenaAwardRank
                });
            }
        }

        /// <summary>The battle's award of a fighter (battle_conf award1 to the winners, award2 to the losers), given.</summary>
        List<Proto_p_award_info> Award(Session s, PvpFight f, bool won)
        {
            BattleTypeVo vo = Tables.Find<BattleTypeVo>("battle_conf", v => v.battleid == f.battleId);
            var awards = Awards(vo == null ? null : won ? vo.award1 : vo.award2).ToList();
            if (s == null || !Grant(s, awards.Select(a => new KeyValuePair<int, int>(a.itemProto, a.itemCnt)))) return new List<Proto_p_award_info>();
            return awards;
        }

        // ---- deaths, relives, the ends ----

        /// <summary>A fighter's death as the judge (or an offline PK's client) reports it.</summary>
        void Dead(Role reporter, int deadId, int killerId)
        {
            PvpFight f = reporter.pvp;
            if (f == null || f.over || f.judge != reporter.id || !f.force.ContainsKey(deadId) || !f.down.Add(deadId)) return;
            f.deaths[deadId] = (short)((f.deaths.TryGetValue(deadId, out short d) ? d : 0) + 1);
            if (f.force.ContainsKey(killerId) && killerId != deadId)
                f.kills[killerId] = (short)((f.kills.TryGetValue(killerId, out short k) ? k : 0) + 1);
            short kills = f.kills.TryGetValue(killerId, out short kk) ? kk : (short)0;
            switch (f.scene.stype)
            {
                case SCENE_OFFLINE_PK:
                    EndOfflinePk(f, deadId == f.target);
                    break;
                case SCENE_1V1:
                    EndFight(f, Other(f.force[deadId]));
                    break;
                case SCENE_3V3:
                    sbyte side = f.force[deadId];
                    if (f.Side(side).All(f.down.Contains)) EndFight(f, Other(side));
                    break;
                case SCENE_FLAG_TOWER:
                    ToFight(f, new Proto_S2C_Flagtower_Kill_change { roleId = killerId, kill = kills, deadId = deadId, dead = f.deaths[deadId] });
                    Relive(f, deadId);
                    break;
                case SCENE_5V5:
                    ToFight(f, new Proto_S2C_Robbase_Kill_change { roleId = killerId, kill = kills, deadId = deadId, dead = f.deaths[deadId] });
                    Relive(f, deadId);
                    break;
            }
        }

        /// <summary>Counts down a fighter's relive (robots rise again on the clients by themselves).</summary>
        void Relive(PvpFight f, int id)
        {
            Role r = RoleOf(id);
            if (r == null || r.robot)
            {
                f.down.Remove(id);
                return;
            }
            float wait = Math.Min(f.scene.resurTime + (f.deaths[id] - 1) * f.scene.resurRatio, f.scene.resurMaxTime);
            f.reliveAt[id] = Ms + (long)(wait * 1000);
            SessionOf(id)?.Send(new Proto_S2C_Scene_Relive_countdown { roleId = id, countdown = (int)wait });
        }

        /// <summary>Ends a fight: each fighter with a client gets the mode's result and its award (a draw when the
        /// winner is 0).</summary>
        void EndFight(PvpFight f, sbyte winner)
        {
            f.over = true;
            foreach (int id in f.humans)
            {
                Session s = SessionOf(id);
                sbyte side = f.force[id];
                bool won = side == winner;
                List<Proto_p_award_info> awards = Award(s, f, won);
                f.won[id] = awards;
                ProtoBase result;
                switch (f.scene.stype)
                {
                    case SCENE_1V1:
                        result = new Proto_S2C_Pvp_Victory_1v1 { isWin = (sbyte)(won ? 1 : 0), awards = awards };
                        break;
                    case SCENE_3V3:
                        result = new Proto_S2C_Pvp_Victory_3v3 { isWin = (sbyte)(won ? 1 : 0), weKill = (short)f.Kills(side), theyKill = (short)f.Kills(Other(side)), awards = awards };
                        break;
                    case SCENE_FLAG_TOWER:
                        result = new Proto_S2C_Flagtower_Tower_victory { isWin = (sbyte)(won ? 1 : 0), awards = awards };
                        break;
                    default:
                        result = new Proto_S2C_Robbase_Victory { isWin = (sbyte)(winner == 0 ? 0 : won ? 1 : -1), awards = awards };
                        break;
                }
                s?.Send(result);
            }
        }

        /// <summary>Leaves the fight for the city the role came from.</summary>
        void LeavePvp(Session s)
        {
            Role r = s.role;
            if (r.pvp == null) return;
            Quit(r);
            ToScene(s, SceneOf(r.citySceneId), r.cityX, r.cityY, r.cityZ);
        }

        /// <summary>Takes a role out of its fight: leaving a 1v1 or offline PK before its end gives it up, a 3v3 fighter who
        /// leaves counts as fallen; another client judges what is left of a fight the judge leaves.</summary>
        void Quit(Role r)
        {
            PvpFight f = r.pvp;
            if (!f.over && f.scene.stype == SCENE_OFFLINE_PK) EndOfflinePk(f, false);
            else if (!f.over && f.scene.stype == SCENE_1V1) EndFight(f, Other(f.force[r.id]));
            else if (!f.over && f.scene.stype == SCENE_3V3 && f.down.Add(r.id) && f.Side(f.force[r.id]).All(f.down.Contains)) EndFight(f, Other(f.force[r.id]));
            f.humans.Remove(r.id);
            f.informed.Remove(r.id);
            if (f.judge == r.id && f.humans.Count > 0)
            {
                // Another client settles what is left of the fight.
                f.judge = f.humans[0];
                ToFight(f, new Proto_S2C_Scene_Judger_change { roleId = f.judge });
            }
            if (f.humans.Count == 0) f.over = true;
            r.pvp = null;
        }

        /// <summary>Every 200 ms: fighters whose link is gone give up, matches for those who have waited, relives, flag
        /// tower points and the time limits.</summary>
        void PvpTick()
        {
            foreach (Role r in roles.Values.Where(r => r.pvp != null && !r.robot && SessionOf(r.id) == null).ToList())
            {
                Quit(r);
                r.sceneId = r.citySceneId;
                r.x = r.cityX; r.y = r.cityY; r.z = r.cityZ;
            }
            foreach (int battleId in roles.Values.Where(r => r.pvpQueue != 0).Select(r => r.pvpQueue).Distinct().ToList())
                Match(battleId);
            long now = Ms;
            foreach (PvpFight f in roles.Values.Select(r => r.pvp).Where(f => f != null && !f.over).Distinct().ToList())
            {
                foreach (int id in f.reliveAt.Where(p => p.Value <= now).Select(p => p.Key).ToList())
                {
                    f.reliveAt.Remove(id);
                    f.down.Remove(id);
                    Role r = RoleOf(id);
                    Born(f, r);
                    ToFight(f, new Proto_S2C_Scene_Player_relive { roleId = id, posX = r.x, posY = r.y, posZ = r.z });
                }
                if (f.scene.stype == SCENE_FLAG_TOWER && now - f.scoredAt >= 1000)
                {
                    f.scoredAt += 1000;
                    bool changed = false;
                    foreach (sbyte owner in f.towers.Values.Where(o => o != 0))
                    {
                        f.score[owner]++;
                        changed = true;
                    }
                    if (changed)
                        ToFight(f, new Proto_S2C_Flagtower_Score_change { scoreA = f.score[PvpFight.SIDE_A], scoreB = f.score[PvpFight.SIDE_B] });
                    sbyte leader = f.score[PvpFight.SIDE_A] > f.score[PvpFight.SIDE_B] ? PvpFight.SIDE_A : f.score[PvpFight.SIDE_B] > f.score[PvpFight.SIDE_A] ? PvpFight.SIDE_B : (sbyte)0;
                    if (leader != 0 && f.score[leader] >= FLAG_WIN) EndFight(f, leader);
                }
                // A carrier tower read to its end is held by the reader.
                foreach (CarrierTower tower in f.bases.Values.Where(t => t.reader != 0 && t.Progress(now) >= t.vo.maxProgress).ToList())
                {
                    tower.info.progress = tower.Progress(now);
                    tower.info.owners = new List<int> { tower.reader };
                    tower.reader = 0;
                    SendBaseInfo(f);
                }
                if (f.over || f.scene.stype == SCENE_OFFLINE_PK || f.scene.tmlimit <= 0 || now - f.started < f.scene.tmlimit * 1000L) continue;
                // Time is up: the side ahead wins (points for the flag tower, kills for the others), a 1v1 is drawn.
                sbyte a = PvpFight.SIDE_A, b = PvpFight.SIDE_B;
                int ahead = f.scene.stype == SCENE_FLAG_TOWER ? f.score[a] - f.score[b] : f.scene.stype == SCENE_1V1 ? 0 : f.Kills(a) - f.Kills(b);
                EndFight(f, ahead > 0 ? a : ahead < 0 ? b : (sbyte)0);
            }
        }

        // ---- what the mode's info messages hold ----

        Proto_S2C_Flagtower_Dungeon_info FlagTowerInfo(PvpFight f)
        {
            var info = new Proto_S2C_Flagtower_Dungeon_info { sideA = TowerTeam(f, PvpFight.SIDE_A), sideB = TowerTeam(f, PvpFight.SIDE_B) };
            info.towers.AddRange(f.towers.Select(t => new Proto_p_tower_info { gid = t.Key, force = t.Value }));
            return info;
        }

        Proto_p_tower_team TowerTeam(PvpFight f, sbyte side)
        {
            var team = new Proto_p_tower_team { force = side, score = f.score[side] };
            foreach (Role r in f.Side(side).Select(RoleOf))
                team.members.Add(new Proto_p_tower_member
                {
                    roleId = r.id, roleName = r.name, lv = r.lv, btscore = r.btscore,
                    kills = f.kills.TryGetValue(r.id, out short k) ? k : (short)0, dead = f.deaths.TryGetValue(r.id, out short d) ? d : (short)0
                });
            return team;
        }

        Proto_p_5v5_team RobTeam(PvpFight f, sbyte side)
        {
            var team = new Proto_p_5v5_team { force = side };
            foreach (Role r in f.Side(side).Select(RoleOf))
            {
                var member = new Proto_p_5v5_member { roleId = r.id, roleName = r.name, lv = r.lv, btscore = r.btscore };
                if (r.robot)
                {
                    Dictionary<int, float> attrs = Attrs(r);
                    var machine = new Proto_p_machine_info { human_obj = View(r), bt_score = Btscore(attrs) };
                    machine.skill_info.AddRange(r.skills.Select(k => new Proto_skillInfo { skillId = k.Key, lv = (short)k.Value }));
                    machine.attrFixed.AddRange(attrs.Select(a => new Proto_attr { id = (sbyte)a.Key, val = a.Value }));
                    member.machineInfo.Add(machine);
                }
                team.members.Add(member);
            }
            return team;
        }

        /// <summary>The carrier towers the judge has put in the scene, each with the side reading or holding it, its holders
        /// and progress.</summary>
        static Proto_S2C_Robbase_Base_info BaseInfo(PvpFight f)
        {
            var info = new Proto_S2C_Robbase_Base_info();
            info.bases.AddRange(f.bases.Values.Select(t => new Proto_p_5v5_info { gid = t.info.gid, force = t.info.force, owners = t.info.owners, progress = t.Progress(Ms) }));
            return info;
        }

        void SendBaseInfo(PvpFight f)
        {
            foreach (int id in f.informed) SessionOf(id)?.Send(BaseInfo(f));
        }
    }
}
