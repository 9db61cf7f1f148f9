using System.Collections.Generic;
using System.Linq;
using Engine;
using Xunit;

// PvP: the 1v1 and 3v3 fights the players sign up for (their hits settled by the fight's judge, the
// end told by the server), and the arena's offline PK against the copy of another role, which the client's AI plays.
// The other players are Peers (SystemsHelper.cs), clients speaking the wire format that fire nothing; the main role
// fires its guns by itself (the default shot setting).
[Collection("Game")]
public class PvpTests
{
    const int BATTLE_1V1 = 100132, BATTLE_3V3 = 100129, KNOCK_BACK = 3, BLOW = 101, BLOW_DAMAGE_GROUP = 1;

    static EntityPlayer Player(int roleId)
    {
        return EntityManager.Instance.GetEntity(roleId) as EntityPlayer;
    }

    /// <summary>A peer signs up for the battle and, taken into the fight's scene, asks for the view of it.</summary>
    static Peer SignUp(SystemsGame g, string account, int battle)
    {
        var peer = new Peer(g.Game, account);
        peer.Send(new Proto_C2S_Pvp_Pvp_sign { pvpType = battle });
        Assert.Equal(1, peer.Receive<Proto_S2C_Pvp_Pvp_sign>(g.Game).isSucc);
        return peer;
    }

    static void Enter(SystemsGame g, Peer peer)
    {
        peer.Receive<Proto_S2C_Scene_Enter_scene>(g.Game);
        peer.Send(new Proto_C2S_Scene_Get_viewin());
    }

    /// <summary>Challenges the rival from the arena as its window does and waits for the offline PK's copy of the rival,
    /// filled with the rival's data (Arena_RetRoleInfo).</summary>
    static EntityRobotPlayer Challenge(SystemsGame g, Peer rival)
    {
        List<ProtoBase> infos = g.Catch(ProtoMap.ID_S2C_Arena_RetRoleInfo);
        ProtoRequest.C2S_Arena_ReqPk(rival.RoleId);
        EntityRobotPlayer copy = null;
        Assert.True(g.Game.RunUntil(() => SceneController.Instance.CurrentScene is SceneOfflinePK && infos.Count > 0
            && (copy = EntityManager.Instance.GetEntity(rival.RoleId) as EntityRobotPlayer) != null && copy.IsLoaded, 10), "no copy of the rival");
        return copy;
    }

    static bool InFightWith(int roleId)
    {
        return SceneController.Instance.CurrentScene is ScenePVP && EntityMainRole.Instance.IsLoaded
            && Player(roleId) != null && Player(roleId).IsLoaded;
    }

    [Fact]
    public void OneVsOneIsFoughtUntilOneDiesThenLeftForTheCity()
    {
        using (var g = new SystemsGame("duelist"))
        {
            List<ProtoBase> results = g.Catch(ProtoMap.ID_S2C_Pvp_Victory_1v1);
            g.SignUp(BATTLE_1V1);
            using (Peer rival = SignUp(g, "rival", BATTLE_1V1))
            {
                Enter(g, rival);
                Assert.True(g.Game.RunUntil(() => InFightWith(rival.RoleId), 10), "the rival is not in view");
                Assert.True(EntityMainRole.Instance.IsJudge);

                // The main role's shots, settled here as the judge's, bring the rival down; the server ends the fight.
                EntityPlayer other = Player(rival.RoleId);
                Assert.True(g.Game.RunUntil(() => results.Count > 0, 30), "no result; the rival has " + other.GetAttribute(2));
                Assert.True(other.isHpZero);
                Assert.Equal(1, ((Proto_S2C_Pvp_Victory_1v1)results[0]).isWin);
                Assert.Equal(0, rival.Receive<Proto_S2C_Pvp_Victory_1v1>(g.Game).isWin);
                Assert.Contains(rival.Receive<Proto_S2C_Scene_Judge_attr_change>(g.Game).gid, id => id == rival.RoleId);

                ProtoRequest.ReqSceneOverLeave();
                Assert.True(g.Game.RunUntil(() => GameHarness.InCity, 10), "not back in the city");
            }
        }
    }

    [Fact]
    public void TheJudgesKnockBackReachesTheOtherClientsAsTheSameKnockBack()
    {
        using (var g = new SystemsGame("smiter"))
        {
            g.SignUp(BATTLE_1V1);
            using (Peer rival = SignUp(g, "smitten", BATTLE_1V1))
            {
                Enter(g, rival);
                Assert.True(g.Game.RunUntil(() => InFightWith(rival.RoleId), 10), "the rival is not in view");
                AccountConfig.GetInstance().SetShotType(0);
                EntityMainRole role = EntityMainRole.Instance;
                EntityPlayer other = Player(rival.RoleId);

                // The judge's blow (buff 3, knock-back) moves the rival here and goes out as the buff and its string.
                UnityEngine.Vector3 from = other.position;
                BuffAiTests.Hit(role, other, KNOCK_BACK);
                Proto_S2C_Scene_Player_buff_on sent;
                do sent = rival.Receive<Proto_S2C_Scene_Player_buff_on>(g.Game); while (sent.buffId != KNOCK_BACK);
                Assert.True(g.Game.RunUntil(() => other.GetETBStatus() == (int)ETB.ETBStatus.ETBS_NORMAL, 2), "the knock-back did not end");
                UnityEngine.Vector3 moved = other.position - from;
                Assert.True(moved.magnitude > 1f, "the rival was not moved");

                // A client rebuilds it from the string alone: handed on to this client with the main role as its victim.
                from = role.position;
                rival.Send(new Proto_C2S_Scene_Player_buff_on { casterId = rival.RoleId, victimId = role.gid, buffId = KNOCK_BACK, t = sent.t, paramStr = sent.paramStr });
                Assert.True(g.Game.RunUntil(() => role.GetETBStatus() == (int)ETB.ETBStatus.ETBS_HITBACK, 5), "no knock-back from " + sent.paramStr);
                Assert.True(g.Game.RunUntil(() => role.GetETBStatus() == (int)ETB.ETBStatus.ETBS_NORMAL, 2), "the synced knock-back did not end");
                Assert.Equal(moved.x, role.position.x - from.x, 2);
                Assert.Equal(moved.z, role.position.z - from.z, 2);
            }
        }
    }

    [Fact]
    public void TheRivalHoldsItsDefenceOnTheJudgesScreenSoItsHitsAndTheJudgesSettleAlike()
    {
        using (var g = new SystemsGame("fair"))
        {
            AccountConfig.GetInstance().SetShotType(0);  // the main role fires by hand: only the two hits below land
            g.SignUp(BATTLE_1V1);
            using (Peer rival = SignUp(g, "square", BATTLE_1V1))
            {
                Enter(g, rival);
                Assert.True(g.Game.RunUntil(() => InFightWith(rival.RoleId), 10), "the rival is not in view");
                EntityMainRole role = EntityMainRole.Instance;
                EntityPlayer other = Player(rival.RoleId);
                // The rival's fighting attributes came with its view (Player_attr): two level-1 warriors, the same defence.
                Assert.Equal(role.GetAttribute((int)ATTRI.ATT_DEF), other.GetAttribute((int)ATTRI.ATT_DEF));

                // The same blow with the same attack, no crit: reported by the rival's client against the judge, and the
                // judge's own against the rival.
                float[] attrs = new float[26];
                attrs[(int)ATTRI.ATT_ATT] = role.GetAttribute((int)ATTRI.ATT_ATT);
                var impact = new Proto_C2S_Scene_Skill_impact();
                foreach (var field in impact.GetType().GetFields())
                    if (field.GetValue(impact) is List<float> values) values.Add(0f);
                impact.gid.Add(role.gid);
                impact.skillId.Add(BLOW);
                impact.skillLv.Add(1);
                impact.groupId.Add(BLOW_DAMAGE_GROUP);
                impact.att[0] = attrs[(int)ATTRI.ATT_ATT];
                float hp = role.GetAttribute((int)ATTRI.ATT_CURHP);
                rival.Send(impact);
                Assert.True(g.Game.RunUntil(() => role.GetAttribute((int)ATTRI.ATT_CURHP) < hp, 5), "the rival's hit did not land");
                float taken = hp - role.GetAttribute((int)ATTRI.ATT_CURHP);

                hp = other.GetAttribute((int)ATTRI.ATT_CURHP);
                role.SkillCtrl.JudgeDamage(BLOW, 1, BLOW_DAMAGE_GROUP, role.position, other.position, UnityEngine.Vector3.forward, other, attrs);
                Assert.Equal(taken, hp - other.GetAttribute((int)ATTRI.ATT_CURHP));
            }
        }
    }

    [Fact]
    public void ThreeVsThreeIsLostBySideWhoseMembersHaveAllDied()
    {
        using (var g = new SystemsGame("leader"))
        {
            List<ProtoBase> results = g.Catch(ProtoMap.ID_S2C_Pvp_Victory_3v3);
            g.SignUp(BATTLE_3V3);
            using (Peer foe = SignUp(g, "foe", BATTLE_3V3))
            using (Peer mate = SignUp(g, "mate", BATTLE_3V3))
            {
                // Three who have waited make a fight of two sides: the first and third against the second.
                Enter(g, foe);
                Enter(g, mate);
                Assert.True(g.Game.RunUntil(() => InFightWith(foe.RoleId) && InFightWith(mate.RoleId), 15), "the others are not in view");
                Assert.Equal(Player(mate.RoleId).camp, EntityMainRole.Instance.camp);

                Assert.True(g.Game.RunUntil(() => results.Count > 0, 30), "no result");
                var won = (Proto_S2C_Pvp_Victory_3v3)results[0];
                Assert.Equal(1, won.isWin);
                Assert.Equal(1, won.weKill);
                Assert.False(Player(mate.RoleId).isHpZero);
                Assert.Equal(0, foe.Receive<Proto_S2C_Pvp_Victory_3v3>(g.Game).isWin);
                Assert.Equal(1, mate.Receive<Proto_S2C_Pvp_Victory_3v3>(g.Game).isWin);

                ProtoRequest.ReqSceneOverLeave();
                Assert.True(g.Game.RunUntil(() => GameHarness.InCity, 10), "not back in the city");
            }
        }
    }

    [Fact]
    public void ArenaChallengeIsFoughtAgainstTheRivalsCopyPlayedByTheAi()
    {
        using (var g = new SystemsGame("challenger"))
        using (var champion = new Peer(g.Game, "champion"))
        {
            List<ProtoBase> results = g.Catch(ProtoMap.ID_S2C_Pvp_Victory_1v1);
            List<ProtoBase> reports = g.Catch(ProtoMap.ID_S2C_Arena_SingleReport);
            EntityRobotPlayer copy = Challenge(g, champion);

            // One of the two falls (or the scene's time runs out first, the larger share of HP winning).
            Assert.True(g.Game.RunUntil(() => results.Count > 0, 60), "no result");
            bool win = ((Proto_S2C_Pvp_Victory_1v1)results[0]).isWin == 1;
            Assert.True(copy.isHpZero || EntityMainRole.Instance.isHpZero
                ? win == copy.isHpZero
                : win == EntityMainRole.Instance.GetAttribute(2) > copy.GetAttribute(2));
            Assert.True(EntityMainRole.Instance.GetAttribute(2) < EntityMainRole.Instance.GetAttribute(1), "the copy did not fight back");
            Assert.True(g.Game.RunUntil(() => reports.Count > 0, 5), "no arena report");
            var report = (Proto_S2C_Arena_SingleReport)reports[0];
            Assert.Equal(champion.RoleId, report.report.roleId2);
            Assert.Equal(win ? 1 : 0, report.report.res);

            ProtoRequest.ReqSceneOverLeave();
            Assert.True(g.Game.RunUntil(() => GameHarness.InCity, 10), "not back in the city");
            // Another challenge waits for the cooldown, and none is left once the day's fights are used.
            Assert.Equal(1105, g.ErrorOf(() => ProtoRequest.C2S_Arena_ReqPk(champion.RoleId)));
            g.Role.arenaFights = 5;  // the day's five free fights
            Assert.Equal(1104, g.ErrorOf(() => ProtoRequest.C2S_Arena_ReqPk(champion.RoleId)));
        }
    }

    [Fact]
    public void TheJudgesBlowsComeAsAttributesAndLeavingAOneVsOneGivesItUp()
    {
        using (var g = new SystemsGame("deserter"))
        {
            List<ProtoBase> results = g.Catch(ProtoMap.ID_S2C_Pvp_Victory_1v1);
            using (Peer judge = SignUp(g, "judge", BATTLE_1V1))
            {
                ProtoRequest.ReqPvpBattle(BATTLE_1V1);
                Enter(g, judge);
                Assert.True(g.Game.RunUntil(() => InFightWith(judge.RoleId), 10), "the rival is not in view");
                Assert.False(EntityMainRole.Instance.IsJudge);

                // The main role's shots go to the judge, who settles them; what it settles comes back as attributes.
                Assert.Equal(DataEntry.roleModel.RoleId, judge.Receive<Proto_S2C_Scene_Skill_impact>(g.Game).roleId);
                Assert.Equal(1200f, Player(judge.RoleId).GetAttribute(2));
                var blow = new Proto_C2S_Scene_Judge_attr_change();
                blow.gid.Add(DataEntry.roleModel.RoleId);
                blow.attrId.Add(2);
                blow.attrVal.Add(700f);
                blow.diffHP.Add(-500);
                blow.itype.Add(0);
                judge.Send(blow);
                Assert.True(g.Game.RunUntil(() => EntityMainRole.Instance.GetAttribute(2) == 700f, 5), "the judge's blow did not land");

                ProtoRequest.ReqSceneOverLeave();
                Assert.True(g.Game.RunUntil(() => GameHarness.InCity, 10), "not back in the city");
                Assert.Equal(0, ((Proto_S2C_Pvp_Victory_1v1)Assert.Single(results)).isWin);
                Assert.Equal(1, judge.Receive<Proto_S2C_Pvp_Victory_1v1>(g.Game).isWin);
            }
        }
    }

    [Fact]
    public void ARoleThatLeftTheQueueIsNotMatched()
    {
        using (var g = new SystemsGame("hesitant"))
        {
            List<ProtoBase> exits = g.Catch(ProtoMap.ID_S2C_Pvp_Pvp_exit);
            g.SignUp(BATTLE_1V1);
            ProtoRequest.ReqPvpExit(BATTLE_1V1);
            ProtoRequest.ReqPvpExit(BATTLE_1V1);
            Assert.True(g.Game.RunUntil(() => exits.Count == 2, 5), "no exit answers");
            Assert.Equal(new[] { 1, 0 }, exits.Select(e => (int)((Proto_S2C_Pvp_Pvp_exit)e).isSucc));

            // Another who signs up now finds nobody: it is still waiting, and can leave the queue in turn.
            using (Peer other = SignUp(g, "eager", BATTLE_1V1))
            {
                other.Send(new Proto_C2S_Pvp_Pvp_exit { pvpType = BATTLE_1V1 });
                Assert.Equal(1, other.Receive<Proto_S2C_Pvp_Pvp_exit>(g.Game).isSucc);
                Assert.True(GameHarness.InCity);
            }
        }
    }

    [Fact]
    public void WhenTheJudgeLeavesA3v3AnotherJudgesAndTheSideLeftEmptyLoses()
    {
        using (var g = new SystemsGame("survivor"))
        using (var judge = new Peer(g.Game, "quitter"))
        using (var mate = new Peer(g.Game, "remaining"))
        {
            List<ProtoBase> results = g.Catch(ProtoMap.ID_S2C_Pvp_Victory_3v3);
            // Dealt in turn: the first and third (both peers) against the main role.
            judge.Send(new Proto_C2S_Pvp_Pvp_sign { pvpType = BATTLE_3V3 });
            judge.Receive<Proto_S2C_Pvp_Pvp_sign>(g.Game);
            g.SignUp(BATTLE_3V3);
            mate.Send(new Proto_C2S_Pvp_Pvp_sign { pvpType = BATTLE_3V3 });
            Enter(g, judge);
            Enter(g, mate);
            Assert.True(g.Game.RunUntil(() => InFightWith(judge.RoleId) && InFightWith(mate.RoleId), 15), "the others are not in view");
            Assert.False(EntityMainRole.Instance.IsJudge);

            judge.Send(new Proto_C2S_Scene_Over_leave());
            Enter(g, judge);
            Assert.True(g.Game.RunUntil(() => EntityMainRole.Instance.IsJudge && Player(judge.RoleId) == null, 5), "the judging was not handed on");
            Assert.True(g.Game.RunUntil(() => results.Count > 0, 30), "no result");
            Assert.True(Player(mate.RoleId).isHpZero);
            Assert.Equal(1, ((Proto_S2C_Pvp_Victory_3v3)results[0]).isWin);
            Assert.Equal(0, mate.Receive<Proto_S2C_Pvp_Victory_3v3>(g.Game).isWin);
        }
    }

    [Fact]
    public void AnOfflinePkRunOutOfTimeIsWonByTheLargerShareOfHpWhichTakesTheRivalsRank()
    {
        using (var g = new SystemsGame("timely"))
        using (var champion = new Peer(g.Game, "holder"))
        {
            List<ProtoBase> results = g.Catch(ProtoMap.ID_S2C_Pvp_Victory_1v1);
            List<ProtoBase> reports = g.Catch(ProtoMap.ID_S2C_Arena_SingleReport);
            // The rival came to the arena first: it ranks above the challenger.
            champion.Send(new Proto_C2S_Arena_ReqArenaInfo());
            Assert.Equal(1, champion.Receive<Proto_S2C_Arena_RetArenaInfo>(g.Game).myRank);
            EntityRobotPlayer copy = Challenge(g, champion);
            // The two HP bars, whose shares judge the run, show full when they come up.
            Assert.True(g.Game.RunUntil(() => Singleton<Battle1v1RoleInfoUI>.Instance.IsActive(), 10), "no HP bars");
            g.Game.RunFrames(1);

            // The copy is down to half its HP when the server's clock passes the scene's time limit (60 s).
            copy.SetAttibute(2, copy.GetAttribute(1) / 2);
            SceneBase scene = SceneController.Instance.CurrentScene;
            TimeManager.Instance.SetServerSec(scene.CreateTime + 61);
            Assert.True(g.Game.RunUntil(() => results.Count > 0, 5), "no result at the time limit");
            Assert.False(copy.isHpZero);
            Assert.Equal(1, ((Proto_S2C_Pvp_Victory_1v1)results[0]).isWin);
            Assert.True(g.Game.RunUntil(() => reports.Count > 0, 5), "no arena report");
            var report = (Proto_S2C_Arena_SingleReport)reports[0];
            Assert.Equal(new[] { 2, 1, 1 }, new[] { report.report.rank1, report.report.rank2, report.myRank });
            Assert.Equal(2, champion.Receive<Proto_S2C_Arena_SingleReport>(g.Game).myRank);
        }
    }
}
