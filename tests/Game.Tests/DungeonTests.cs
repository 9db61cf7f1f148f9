using System;
using System.Linq;
using LuaInterface;
using UnityEngine;
using Xunit;

// Solo fights: a dungeon entered from the stage list, won and left; a dungeon lost; a drop picked up into the
// bag; the main role killed, counted down and relived; a tower floor fought and the tower reset. The tests' blows land
// through the game's own damage settlement (SkillSettle.Enter, where a skill's hit ends), which kills what it takes to
// zero HP, so each death comes when the test means it.
[Collection("Game")]
public class DungeonTests
{
    const int DUNGEON = 2001, TOWER_FLOOR = 2101, CITY = 1001, RESULT_WINDOW = ModuleType.COPYRESULT_PANEL, ROLE_CAMP = 11, MONSTER_CAMP = 12;
    const int PataFullHp = GameServer.World.PATA_FULL_HP;

    /// <summary>A game started to the city.</summary>
    static GameHarness Start(string account)
    {
        GameHarness game = new GameHarness();
        game.StartToCity(account);
        // Windows the game asks Lua to show, as the Lua window manager would receive them.
        Lua(@"shownWindows = {}
              local show = GameEvents.C2L_WINDOW_EVENT_SHOW_WINDOW
              GameEvents.C2L_WINDOW_EVENT_SHOW_WINDOW = function(id, param, ...)
                  shownWindows[#shownWindows + 1] = { id = id, param = param }
                  if show then show(id, param, ...) end
              end");
        return game;
    }

    static object Lua(string chunk)
    {
        LuaFunction compiled = Singleton<LuaManager>.Instance.CallFunction("load", chunk) as LuaFunction;
        object[] results = compiled.Call();
        return results == null || results.Length == 0 ? null : results[0];
    }

    /// <summary>The param of the last time the window was shown, or null.</summary>
    static object Shown(int windowId)
    {
        return Lua("for i = #shownWindows, 1, -1 do local w = shownWindows[i] if w.id == " + windowId + " then return w.param or true end end");
    }

    // The result window's param (CopyResultEventParam, internal to the game).
    static object Field(object param, string name) => param.GetType().GetField(name).GetValue(param);

    static SceneBase Scene => SceneController.Instance.CurrentScene;
    static EntityMainRole MainRole => Scene.mainRole;
    static GameServer.Role ServerRole(GameHarness game) => game.Server.world.roles[DataEntry.roleModel.RoleId];

    static bool InScene<T>(int sceneId) where T : SceneBase =>
        SceneLoaderMgr.hasEnterScene && Scene is T && SceneController.Instance.CurrSceneId == sceneId && MainRole != null && MainRole.IsLoaded;

    static EntityMonster[] Monsters => EntityManager.Instance.GetEntityListByType(EntityType.Monster).Cast<EntityMonster>().Where(m => !m.isDead).ToArray();

    static int BagCount(int protoId) => DataEntry.bagModel.m_itemList.Values.Where(i => i.protoId == protoId).Sum(i => i.stack);

    /// <summary>A blow that takes the target's life, settled as a skill hit is; without an attacker it comes from the
    /// other side (as a trap's does).</summary>
    static void Kill(EntityBase attacker, EntityBase target)
    {
        Vector3 from = attacker == null ? target.position : attacker.position;
        int camp = attacker == null ? (target.camp == ROLE_CAMP ? MONSTER_CAMP : ROLE_CAMP) : attacker.camp;
        Singleton<SkillSettle>.Instance.Enter(attacker, target, camp, new float[26], target.GetAttribute(1) * 10, 0f, 0f, null,
            from, target.position, Vector3.forward, null);
    }

    static void EnterDungeon(GameHarness game, int sceneId)
    {
        // What the stage list's enter button sends.
        ProtoRequest.ReqEnterDungeon((short)sceneId);
        Assert.True(game.RunUntil(() => InScene<ScenePVE>(sceneId) && Singleton<BattlePanelView>.Instance.BattlePanelObj != null, 10f),
            "the dungeon was not entered");
    }

    [Fact]
    public void DungeonIsEnteredWonWithItsResultShownAndLeft()
    {
        using (GameHarness game = Start("hero"))
        {
            int vigour = ServerRole(game).vigour;
            EnterDungeon(game, DUNGEON);
            // Asked for again from inside, the entry is refused (506: only from a town); the vigour is paid once.
            Proto_S2C_Login_ServError refusal = null;
            Engine.GameDispatcher.AddEventListener<object>(Engine.CSharpGameEvent.GLOBAL_ERROR_CODE_BROADCAST, e => refusal = (Proto_S2C_Login_ServError)e);
            ProtoRequest.ReqEnterDungeon(DUNGEON);
            Assert.True(game.RunUntil(() => refusal != null, 5f), "no refusal");
            Assert.Equal(506, refusal.code);

            // The monsters of sceneobj_conf stand where the table puts them.
            EntityMonster[] monsters = Monsters;
            Assert.Equal(new[] { new Vector3(0, 0, 8), new Vector3(3, 0, 9) }, monsters.Select(m => m.position).OrderBy(p => p.x));
            // A rifle (item_conf maxStack 1) picked up on the way is listed too.
            ServerRole(game).dungeon.picked.Add(new Proto_p_award_info { itemProto = 10001, itemCnt = 1 });
            foreach (EntityMonster monster in monsters)
                Kill(MainRole, monster);

            Assert.True(game.RunUntil(() => Shown(RESULT_WINDOW) != null, 10f), "no result window");
            object result = Shown(RESULT_WINDOW);
            Assert.Equal(0, Field(result, "sign"));
            Assert.Equal(DUNGEON, Field(result, "sceneId"));
            CopyAwardModel award = (CopyAwardModel)Field(result, "data");
            Assert.Equal(3, award.Level);                              // cleared, without a death, in time
            Assert.Contains(award.ItemAwards, a => a.ItemId == 20001);  // the scene's pass award
            Assert.Equal(1, award.ItemAwards.Single(a => a.ItemId == 10001).ItemCount);
            Assert.Contains(DataEntry.sceneModel.m_stageList, p => p.sceneId == DUNGEON && p.star == 3);
            Assert.Equal(vigour - 5, ServerRole(game).vigour);
            Assert.True(game.RunUntil(() => BagCount(20001) == 1, 5f), "the award is not in the bag");
            // The award's one-tap tip waits for the city; drunk here, it leaves no tip to show there.
            ProtoRequest.BagUseItem(DataEntry.roleModel.GetBagItemsById(20001)[0].pos, 1);
            Assert.True(game.RunUntil(() => DataEntry.roleModel.GetBagItemNumById(20001) == 0, 5f), "the potion was not drunk");

            ProtoRequest.ReqLeaveDungeon();
            Assert.True(game.RunUntil(() => InScene<SceneCity>(CITY), 10f), "not back in the city");
        }
    }

    [Fact]
    public void DungeonNotClearedInItsTimeIsLost()
    {
        using (GameHarness game = Start("slowpoke"))
        {
            AccountConfig.GetInstance().SetShotType(0);  // the player fires by hand, and does not
            EnterDungeon(game, DUNGEON);
            // The scene's countDownTime (3 s) is counted down to the fight's start (3, 2, 1, go), then its panel goes.
            GameObject countdown = game.Ui("UICanvas/UGUICopyTimePanel").gameObject;
            Assert.True(game.RunUntil(() => countdown == null, 10f), "the countdown to the start did not end");
            // The scene's time limit (scene_conf tmlimit, 300 s) runs out with the monsters standing.
            for (int i = 0; i < 31; i++)
                EngineLoop.RunFrame(10f);

            Assert.True(game.RunUntil(() => Shown(RESULT_WINDOW) != null, 10f), "no result window");
            Assert.Equal(1, Field(Shown(RESULT_WINDOW), "sign"));
            Assert.True(ServerRole(game).dungeon.over);
            Assert.DoesNotContain(ServerRole(game).stages, p => p.sceneId == DUNGEON);
        }
    }

    [Fact]
    public void MonsterDropIsPickedUpIntoTheBag()
    {
        using (GameHarness game = Start("looter"))
        {
            EnterDungeon(game, DUNGEON);
            EntityMonster guard = Monsters.First(m => m.Index == 1);
            Kill(MainRole, guard);

            // Its drop (monster_conf dropid) flies out of it; the main role goes up to it.
            GameObject dropped = null;
            Assert.True(game.RunUntil(() => (dropped = Scene.DropTrans.GetComponentsInChildren<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(g => g.name.StartsWith("1#20001#"))) != null, 10f), "nothing dropped");
            game.RunFrames(30);
            MainRole.SetPosition(dropped.transform.position.x, dropped.transform.position.y, dropped.transform.position.z);

            Assert.True(game.RunUntil(() => BagCount(20001) == 1, 10f), "the drop is not in the bag");
            Assert.True(dropped == null, "the drop stayed on the ground");
            Assert.Empty(ServerRole(game).dungeon.drops);
        }
    }

    [Fact]
    public void MainRoleKilledIsCountedDownAndRelivedForDiamondsOrGivesUp()
    {
        using (GameHarness game = Start("phoenix"))
        {
            EnterDungeon(game, DUNGEON);
            Kill(null, MainRole);
            Assert.True(MainRole.isDead);

            // The server counts the scene's resurTime down on the fight panel.
            GameObject countdown = Singleton<BattlePanelView>.Instance.BattlePanelObj.transform.Find("ResurTime").gameObject;
            Assert.True(game.RunUntil(() => countdown.activeSelf, 5f), "no countdown");
            Assert.True(game.RunUntil(() => !countdown.activeSelf, 10f), "the countdown did not end");

            // The revive window's button: refused without the diamonds, granted with them.
            ProtoRequest.ReqRelivePlayer((int)RELIVE_TYPE.HOLD_ON);
            Assert.True(game.RunUntil(() => QuickTips.Showing.Any(t => t.text == "钻石不足!"), 5f), "no tip of the missing diamonds");
            Assert.True(MainRole.isDead);
            ServerRole(game).bindGold = 5;
            ProtoRequest.ReqRelivePlayer((int)RELIVE_TYPE.HOLD_ON);

            Assert.True(game.RunUntil(() => !MainRole.isDead, 5f), "not relived");
            Assert.Equal(MainRole.GetAttribute(1), MainRole.GetAttribute(2));
            Assert.Equal(1, DataEntry.sceneModel.ReliveCounted);
            Assert.Equal(0, ServerRole(game).bindGold);

            // Killed again, the player gives up: the dungeon is lost.
            Kill(null, MainRole);
            Assert.True(game.RunUntil(() => countdown.activeSelf, 5f), "no second countdown");
            ProtoRequest.ReqRelivePlayer((int)RELIVE_TYPE.RE_ENTER);
            Assert.True(game.RunUntil(() => Shown(RESULT_WINDOW) != null, 5f), "no result window");
            Assert.Equal(1, Field(Shown(RESULT_WINDOW), "sign"));
            Assert.True(MainRole.isDead);
        }
    }

    [Fact]
    public void TowerFloorFoughtTwiceKeepsTheBossHpThenTheTowerIsReset()
    {
        using (GameHarness game = Start("climber"))
        {
            // A story dungeon first: the tower floor's scene is the same ScenePVE, and new entities come after its own.
            EnterDungeon(game, DUNGEON);
            foreach (EntityMonster monster in Monsters)
                Kill(MainRole, monster);
            game.RunFrames(40);
            ProtoRequest.ReqLeaveDungeon();
            Assert.True(game.RunUntil(() => InScene<SceneCity>(CITY), 10f));

            // The tower window's fight button: the next floor (pata_conf), whose boss comes a second in.
            ProtoRequest.On_Proto_C2S_Pata_Pk();
            Assert.True(game.RunUntil(() => InScene<ScenePVE>(TOWER_FLOOR) && Monsters.Any(m => m.isBoss), 10f), "no tower floor with its boss");
            game.RunFrames(90);  // the boss warning, then the boss shows itself
            EntityMonster boss = Monsters.Single();

            // Half its life taken, the fight is given up: the boss keeps what is left of it.
            Singleton<SkillSettle>.Instance.Enter(MainRole, boss, MainRole.camp, new float[26], 1500f, 0f, 0f, null,
                MainRole.position, boss.position, Vector3.forward, null);
            game.RunFrames(10);
            ProtoRequest.ReqLeaveDungeon();
            Assert.True(game.RunUntil(() => InScene<SceneCity>(CITY) && Shown(ModuleType.PATA_PANEL) != null, 10f), "the tower window did not come back");
            int kept = ServerRole(game).pataBossHp;
            Assert.InRange(kept, 1, PataFullHp - 1);

            ProtoRequest.On_Proto_C2S_Pata_Pk();
            Assert.True(game.RunUntil(() => InScene<ScenePVE>(TOWER_FLOOR) && Monsters.Any(m => m.isBoss), 10f), "no second fight");
            boss = Monsters.Single();
            Assert.Equal(3000f * kept / PataFullHp, boss.GetAttribute(2), 0);
            game.RunFrames(90);
            Kill(MainRole, boss);
            Assert.True(game.RunUntil(() => DataEntry.pataModel.PataInfo.cur_level == 1, 10f), "the floor was not cleared");
            Assert.Equal(PataFullHp, DataEntry.pataModel.PataInfo.boss_hp_per);

            // Back in the city, the tower is reset to its first floor, once a day.
            ProtoRequest.ReqLeaveDungeon();
            Assert.True(game.RunUntil(() => InScene<SceneCity>(CITY), 10f));
            ProtoRequest.On_Proto_C2S_Pata_Reset();
            Assert.True(game.RunUntil(() => DataEntry.pataModel.PataInfo.cur_level == 0, 5f), "not reset");
            Assert.Equal(1, DataEntry.pataModel.PataInfo.reset_count);
            ProtoRequest.On_Proto_C2S_Pata_Reset();
            game.RunFrames(30);
            Assert.Equal(1, DataEntry.pataModel.PataInfo.reset_count);
        }
    }

    [Fact]
    public void DungeonIsNotEnteredWithoutTheVigourItCosts()
    {
        using (GameHarness game = Start("tired"))
        {
            ServerRole(game).vigour = 4;  // scene_conf: 2001 takes 5
            Proto_S2C_Login_ServError refusal = null;
            Engine.GameDispatcher.AddEventListener<object>(Engine.CSharpGameEvent.GLOBAL_ERROR_CODE_BROADCAST, e => refusal = (Proto_S2C_Login_ServError)e);
            ProtoRequest.ReqEnterDungeon(DUNGEON);

            Assert.True(game.RunUntil(() => refusal != null, 5f), "no refusal");
            Assert.Equal(new Proto_C2S_Scene_Enter_dungeon().m_ProtoId, refusal.protoCode);
            game.RunFrames(30);
            Assert.True(InScene<SceneCity>(CITY));
            Assert.Equal(4, ServerRole(game).vigour);
            Assert.Null(ServerRole(game).dungeon);
        }
    }
}
