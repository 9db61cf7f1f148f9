using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// PvP modes: the flag tower (towers taken by standing at them alone, points until the win, the leave
// award), the 5v5 base war (robots and towers, a fallen base, the result window left by its button), the carrier
// mounted in the base war, and the battle panel's QTE (a tap and a line answered through the input).
[Collection("Game")]
public class PvpTowerTests
{
    const int FLAG_TOWER = 10062, BASE_WAR = 100134, DUNGEON = 2001, SIDE_A = 11, SIDE_B = 12;

    static SceneBase Scene => SceneController.Instance.CurrentScene;
    static EntityMainRole MainRole => EntityMainRole.Instance;

    static List<EntityBase> Entities(int kind) => EntityManager.Instance.GetEntityListByType(kind);

    static bool Entered<T>() where T : SceneBase => SceneLoaderMgr.hasEnterScene && Scene is T && Scene.mainRole != null && Scene.mainRole.IsLoaded;

    /// <summary>Signs up for a battle as its window's button does and waits to be taken into its scene.</summary>
    static void SignUp<T>(SystemsGame sg, int battleId) where T : SceneBase
    {
        sg.SignUp(battleId);
        Assert.True(sg.Game.RunUntil(Entered<T>, 15f), "not taken into the battle " + battleId);
    }

    static void StandBy(EntityBase target, float dx, float dz)
    {
        MainRole.SetPosition(target.position.x + dx, target.position.y, target.position.z + dz);
    }

    static bool CaptureBarUp
    {
        get
        {
            GameObject bar = GameObject.Find("UGUIPvpPanel/ProgressBar");
            return bar != null && bar.activeInHierarchy;
        }
    }

    [Fact]
    public void FlagTowersAreTakenUntilThePointsWinAndTheAwardIsGivenOnLeaving()
    {
        using (var sg = new SystemsGame("flag"))
        {
            GameHarness game = sg.Game;
            SignUp<SceneFlagTower>(sg, FLAG_TOWER);
            Assert.True(game.RunUntil(() => DataEntry.towerModel.TowerList.Count == 2 && CaptureBarUp == false && GameObject.Find("UGUIPvpPanel") != null, 10f));
            Assert.Equal(SIDE_A, MainRole.camp);
            Assert.True(DataEntry.towerModel.isTeamA(DataEntry.roleModel.RoleId));

            // Standing at each tower reads it (the capture bar) until the side holds it.
            foreach (EntityBase tower in Entities(EntityType.FlagTower))
            {
                int held = DataEntry.towerModel.GetTowerNumber(SIDE_A);
                StandBy(tower, 0f, -1.5f);
                Assert.True(game.RunUntil(() => CaptureBarUp, 5f), "no capture bar at tower " + tower.gid);
                Assert.True(game.RunUntil(() => DataEntry.towerModel.GetTowerNumber(SIDE_A) == held + 1, 10f), "tower " + tower.gid + " not taken");
                Assert.False(CaptureBarUp);
            }

            // A point a second for each tower held, until the side has the points that win.
            Assert.True(game.RunUntil(() => DataEntry.towerModel.IsWin == 1, 20f), "no victory");
            Assert.True(DataEntry.towerModel.TeamA.score >= GameServer.World.FLAG_WIN);
            Assert.Equal(0, DataEntry.towerModel.TeamB.score);

            int gold = DataEntry.roleModel.GetMoneyValue(3);
            ProtoRequest.On_C2S_Flagtower_Leave_award();
            Assert.True(game.RunUntil(() => GameHarness.InCity, 10f), "not back in the city");
            TowerAwardVo won = DataEntry.towerModel.TowerAwardList.Single(a => a.ItemID == 3);
            Assert.Equal(200, won.ItemCount);
            Assert.Equal(gold, DataEntry.roleModel.GetMoneyValue(3));   // given at the victory, listed on leaving
        }
    }

    [Fact]
    public void AFlagTowerContestedOrLeftBeforeItsReadingEndsIsNotTaken()
    {
        using (var sg = new SystemsGame("flag2"))
        using (var other = new Peer(sg.Game, "flag3"))
        {
            GameHarness game = sg.Game;
            // This client signs up first, so it is the judge that places the towers.
            sg.SignUp(FLAG_TOWER);
            other.Send(new Proto_C2S_Pvp_Pvp_sign { pvpType = FLAG_TOWER });
            Assert.True(game.RunUntil(() => Entered<SceneFlagTower>() && EntityManager.Instance.GetEntity(other.RoleId) != null
                && DataEntry.towerModel.TowerList.Count == 2 && GameObject.Find("UGUIPvpPanel") != null, 15f));
            EntityBase enemy = EntityManager.Instance.GetEntity(other.RoleId);
            Assert.Equal(SIDE_B, enemy.camp);
            List<ProtoBase> scores = sg.Catch(Engine.ProtoMap.ID_S2C_Flagtower_Score_change);
            EntityBase tower = Entities(EntityType.FlagTower)[0];

            // Both sides at the tower: nobody reads it.
            enemy.SetPosition(tower.position.x, tower.position.y, tower.position.z + 1.5f);
            StandBy(tower, 0f, -1.5f);
            game.RunFrames(30);
            Assert.False(CaptureBarUp);

            enemy.SetPosition(tower.position.x, tower.position.y, tower.position.z + 8f);
            Assert.True(game.RunUntil(() => CaptureBarUp, 5f));
            StandBy(tower, 0f, -6f);
            Assert.True(game.RunUntil(() => !CaptureBarUp, 2f), "the capture bar stays up away from the tower");

            game.RunFrames(150);    // longer than the tower's reading time
            Assert.Equal(0, DataEntry.towerModel.GetTowerNumber(SIDE_A));
            Assert.Empty(scores);
        }
    }

    [Fact]
    public void TheBaseWarIsWonByTheFallOfTheEnemyBaseAndLeftFromItsResult()
    {
        using (var sg = new SystemsGame("base"))
        {
            GameHarness game = sg.Game;
            SignUp<SceneTower5V5>(sg, BASE_WAR);
            // The players stand on the blue side; robots fill both sides to five, each side has its base and a guard tower.
            Assert.Equal(SIDE_B, MainRole.camp);
            Assert.True(game.RunUntil(() => Entities(EntityType.Robot5v5Player).Count == 9 && Entities(EntityType.GuardTower).Count == 4, 10f),
                "the robots and towers are not up");
            Assert.Equal(5, Entities(EntityType.Robot5v5Player).Count(r => r.camp == SIDE_A));
            Assert.Single(Entities(EntityType.CarrierTower));
            Assert.Single(Entities(EntityType.Carrier));

            Entity5v5GuardTower redBase = Entities(EntityType.GuardTower).Cast<Entity5v5GuardTower>()
                .Single(t => t.camp == SIDE_A && t.towerType == Tower5v5TowerType.Base);
            Singleton<SkillSettle>.Instance.Enter(MainRole, redBase, MainRole.camp, new float[26], redBase.GetAttribute(1) * 10, 0f, 0f, null,
                MainRole.position, redBase.position, Vector3.forward, null);

            Assert.True(game.RunUntil(() => Battle5V5ResultUI.Instance.IsActive(), 10f), "no result window");
            Transform result = GameObject.Find("UGUIFiveVSFiveResultPanel").transform;
            Assert.True(result.Find("panel/RewardPanel/Victory").gameObject.activeSelf);
            Assert.False(result.Find("panel/RewardPanel/Defeat").gameObject.activeSelf);
            Assert.True(MainRole.IsLoaded, "the main role went with the scene's other objects");

            SystemsGame.Press(result, "panel/RewardPanel");
            SystemsGame.Press(result, "panel/ResultPanel/btnConfirm");
            Assert.True(game.RunUntil(() => GameHarness.InCity, 10f), "not back in the city");
        }
    }

    [Fact]
    public void ACarrierTowerReadToItsEndIsHeldAndTheBaseWarAwardIsListedOnLeaving()
    {
        using (var sg = new SystemsGame("reader"))
        {
            GameHarness game = sg.Game;
            SignUp<SceneTower5V5>(sg, BASE_WAR);
            var scene = (SceneTower5V5)Scene;
            Assert.True(game.RunUntil(() => Entities(EntityType.CarrierTower).Count == 1 && scene.GetMemberData(MainRole.gid) != null, 10f));
            Tower5v5CarrierTowerData tower = scene.GetCarrierTowerData(Entities(EntityType.CarrierTower)[0].gid);
            // What the judge's client reports of the main role at the tower (the Lua side sent it; nothing in C# does). The
            // reading takes the server's time (tower5v5CarrierTower_conf: 100 in 3 s), waited without frames, in which the
            // robots would end the war.
            Action<ProtoBase> send = Engine.NetSocketManager.Instance.SendMessage;

            // Broken off after a second, the reading keeps its progress, and nobody holds the tower.
            send(new Proto_C2S_Robbase_Read_begin { base_gid = tower.id, role_id = MainRole.gid, force_id = SIDE_B });
            Assert.True(game.RunUntil(() => scene.GetMemberData(MainRole.gid).isRead && tower.progressCamp == SIDE_B, 5f));
            Thread.Sleep(1000);
            send(new Proto_C2S_Robbase_Read_break { base_gid = tower.id, role_id = MainRole.gid });
            Assert.True(game.RunUntil(() => !scene.GetMemberData(MainRole.gid).isRead && tower.curProgress > 0, 5f));
            Assert.InRange(tower.curProgress, 30, 99);
            Assert.Equal(0, tower.ownCamp);

            // Read on to the end, it is the reader's side's.
            send(new Proto_C2S_Robbase_Read_begin { base_gid = tower.id, role_id = MainRole.gid, force_id = SIDE_B });
            Thread.Sleep(2500);
            Assert.True(game.RunUntil(() => tower.curProgress == tower.maxProgress, 5f), "the reading did not end");
            Assert.Equal(SIDE_B, tower.ownCamp);
            Assert.Equal(new[] { MainRole.gid }, tower.owners);

            scene.DistoryBaseTower(SIDE_A);
            Assert.True(game.RunUntil(() => Battle5V5ResultUI.Instance.IsActive(), 10f), "no result window");
            var award = sg.Request<Proto_S2C_Robbase_Leave_award>(Engine.ProtoMap.ID_S2C_Robbase_Leave_award, () => send(new Proto_C2S_Robbase_Leave_award()));
            Assert.Equal("3 x300", string.Join(",", award.awards.Select(a => a.itemProto + " x" + a.itemCnt)));
            Assert.True(game.RunUntil(() => GameHarness.InCity, 10f), "not back in the city");
        }
    }

    [Fact]
    public void ACarrierMountedInTheBaseWarIsShownToTheOtherPlayers()
    {
        using (var sg = new SystemsGame("rider"))
        using (var other = new Peer(sg.Game, "rider2"))
        {
            GameHarness game = sg.Game;
            sg.SignUp(BASE_WAR);
            other.Send(new Proto_C2S_Pvp_Pvp_sign { pvpType = BASE_WAR });
            Assert.True(game.RunUntil(Entered<SceneTower5V5>, 15f), "not taken into the base war");
            Assert.True(MainRole.IsJudge);
            Assert.True(game.RunUntil(() => Entities(EntityType.Carrier).Count == 1 && EntityManager.Instance.GetEntity(other.RoleId) != null, 10f));
            EntityBase carrier = Entities(EntityType.Carrier)[0];
            Assert.False(MainRole.isOnCarrier);

            StandBy(carrier, 6f, 0f);
            Assert.True(game.RunUntil(() => MainRole.isOnCarrier, 5f), "the carrier was not mounted");
            Assert.Equal(5000f, MainRole.GetAttribute(RoleConst.ATTR_MAXHP));   // the carrier's own HP (carrier_conf)
            Assert.True(carrier.isDead || EntityManager.Instance.GetEntity(carrier.gid) == null);

            Proto_S2C_Scene_On_carrier seen = other.Receive<Proto_S2C_Scene_On_carrier>(game);
            Assert.Equal(MainRole.gid, seen.roleId);
            Assert.Equal(1, seen.carrierInfo.protoId);
            Assert.Equal(carrier.gid, seen.carrierInfo.carrierId);
        }
    }

    [Fact]
    public void AGuardTowerTheJudgeAddsAsAnotherPlayerEntersHasItsSidesHp()
    {
        using (var sg = new SystemsGame("watcher"))
        using (var judge = new Peer(sg.Game, "placer"))
        {
            GameHarness game = sg.Game;
            judge.Send(new Proto_C2S_Pvp_Pvp_sign { pvpType = BASE_WAR });
            judge.Receive<Proto_S2C_Pvp_Pvp_sign>();
            List<ProtoBase> entered = sg.Catch(Engine.ProtoMap.ID_S2C_Scene_Enter_scene);
            sg.SignUp(BASE_WAR);
            Assert.True(game.RunUntil(() => entered.Count == 1, 15f), "not taken into the base war");
            // The judge adds a guard tower while this client enters the scene and asks for the sides (Rob_info): the server
            // has the tower first, and both come to the client in one tick.
            lock (sg.World.sync)
            {
                Assert.True(game.RunUntil(() => Scene is SceneTower5V5, 10f));
                sg.World.Handle(sg.World.SessionOf(judge.RoleId), new Proto_C2S_Scene_Judge_addobj { gid = 9001, otype = EntityType.GuardTower, protoid = 2, forceId = SIDE_A, posz = -7f });
            }
            Assert.True(SpinWait.SpinUntil(() => { lock (sg.World.sync) return sg.Role.pvp.informed.Contains(sg.Role.id); }, 5000), "the sides were not asked for");
            Thread.Sleep(200);  // into the client's queue (a later arrival would only hide the fault this test looks for)

            Assert.True(game.RunUntil(() => EntityManager.Instance.GetEntity(9001) != null, 5f), "no tower");
            EntityBase tower = EntityManager.Instance.GetEntity(9001);
            Assert.True(tower.GetAttribute(RoleConst.ATTR_HP) > 0f, "the tower is at HP 0");
            Assert.Equal(tower.GetAttribute(RoleConst.ATTR_MAXHP), tower.GetAttribute(RoleConst.ATTR_HP));
        }
    }

    /// <summary>The dungeon's battle panel with the QTE of a tap (gesture 1) and a line through three points (gesture 2)
    /// opened on it (nothing in this version of the game opens it: SkillEventQTE is empty); the logged lines are caught.</summary>
    static List<string> OpenQte(SystemsGame sg)
    {
        ProtoRequest.ReqEnterDungeon(DUNGEON);
        Assert.True(sg.Game.RunUntil(() => Entered<ScenePVE>() && Singleton<BattlePanelView>.Instance.BattlePanelObj != null, 10f));
        var logs = new List<string>();
        Application.RegisterLogCallbackThreaded((text, stack, type) => { lock (logs) logs.Add(text); });
        Singleton<BattlePanelView>.Instance.BattleQTEUI.ShowQTE(new List<int> { 1, 2 });
        Assert.True(sg.Game.RunUntil(() => Gestures().Count(g => g.anchoredPosition.x < 10000f) == 2, 2f), "no QTE");
        return logs;
    }

    static IEnumerable<RectTransform> Gestures() =>
        GameObject.Find("UGUIBattlePanelView/BattleQTEUI").transform.Cast<Transform>().Where(t => t.name != "QTETemplate").Cast<RectTransform>();

    static void Tap(GameHarness game, float x, float y)
    {
        Input.SetMouse(new Vector3(x, y, 0f), 0, true);
        game.RunFrames(1);
        Input.SetMouse(new Vector3(x, y, 0f), 0, false);
        game.RunFrames(1);
    }

    static void Drag(GameHarness game, Vector2 from, Vector2 to)
    {
        Input.SetTouches(new Touch(0, from, TouchPhase.Began));
        game.RunFrames(1);
        for (int i = 1; i <= 10; i++)
        {
            Input.SetTouches(new Touch(0, Vector2.Lerp(from, to, i / 10f), TouchPhase.Moved));
            game.RunFrames(1);
        }
        Input.SetTouches(new Touch(0, to, TouchPhase.Ended));
        game.RunFrames(2);
    }

    [Fact]
    public void TheQteIsAnsweredByATapAndALineThroughItsPoints()
    {
        using (var sg = new SystemsGame("qte"))
        {
            GameHarness game = sg.Game;
            List<string> logs = OpenQte(sg);

            Tap(game, 10f, 10f);
            Assert.Equal(1, Gestures().Count(g => g.anchoredPosition.x < 10000f));
            Drag(game, new Vector2(150f, 100f), new Vector2(450f, 100f));

            Assert.All(Gestures(), g => Assert.Equal(10000f, g.anchoredPosition.x));
            lock (logs) Assert.Contains(logs, l => l.EndsWith("完成点击"));
        }
    }

    [Fact]
    public void AQteMissedIsNotAnsweredAndClosesAtItsEndTime()
    {
        using (var sg = new SystemsGame("qte2"))
        {
            GameHarness game = sg.Game;
            List<string> logs = OpenQte(sg);

            Tap(game, 500f, 500f);                                          // away from the point
            Drag(game, new Vector2(150f, 100f), new Vector2(320f, 100f));   // short of the last point
            Assert.Equal(2, Gestures().Count(g => g.anchoredPosition.x < 10000f));

            game.RunFrames(160);    // past both gestures' end times (3 s and 5 s)
            Assert.All(Gestures(), g => Assert.Equal(10000f, g.anchoredPosition.x));
            lock (logs) Assert.DoesNotContain(logs, l => l.EndsWith("完成点击"));
        }
    }
}
