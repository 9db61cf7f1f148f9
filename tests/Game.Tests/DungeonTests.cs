using System;
using System.Linq;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Solo fights (issue 11): a dungeon entered from the stage list, won and left; a dungeon lost; a drop picked up into the
// bag; the main role killed, counted down and relived; a tower floor fought and the tower reset. Until the skills hit,
// blows land through the game's own damage settlement (SkillSettle.Enter, where a skill's hit ends), which kills what it
// takes to zero HP.
[Collection("Game")]
public class DungeonTests
{
    const int DUNGEON = 2001, TOWER_FLOOR = 2101, CITY = 1001, RESULT_WINDOW = 10026;

    /// <summary>A game started to the city, with the boot scene's quick-tips layer the fight panel's story line uses.</summary>
    static GameHarness Start(string account)
    {
        GameHarness game = new GameHarness();
        GameObject layer = new GameObject("UIQuickTipsLayer", typeof(RectTransform));
        layer.transform.SetParent(GameObject.Find("UGUIRootCanvas").transform, false);
        GameObject story = new GameObject("CopyStoryTemplate", typeof(RectTransform));
        story.transform.SetParent(layer.transform, false);
        new GameObject("Text", typeof(RectTransform)).AddComponent<Text>().transform.SetParent(story.transform, false);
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

    /// <summary>A blow that takes the target's life, settled as a skill hit is.</summary>
    static void Kill(EntityBase attacker, EntityBase target)
    {
        Singleton<SkillSettle>.Instance.Enter(attacker, target, attacker.camp, new float[26], target.GetAttribute(1) * 10, 0f, 0f, null,
            attacker.position, target.position, Vector3.forward, null);
    }

    static void EnterDungeon(GameHarness game, int sceneId)
    {
        // What the stage list's enter button sends.
        ProtoRequest.ReqEnterDungeon((short)sceneId);
        Assert.True(game.RunUntil(() => InScene<ScenePVE>(sceneId), 10f), "the dungeon was not entered");
    }

    [Fact]
    public void DungeonIsEnteredWonWithItsResultShownAndLeft()
    {
        using (GameHarness game = Start("hero"))
        {
            int vigour = ServerRole(game).vigour;
            EnterDungeon(game, DUNGEON);

            // The monsters of sceneobj_conf stand where the table puts them.
            EntityMonster[] monsters = Monsters;
            Assert.Equal(new[] { new Vector3(0, 0, 8), new Vector3(3, 0, 9) }, monsters.Select(m => m.position).OrderBy(p => p.x));
            foreach (EntityMonster monster in monsters)
                Kill(MainRole, monster);

            Assert.True(game.RunUntil(() => Shown(RESULT_WINDOW) != null, 10f), "no result window");
            object result = Shown(RESULT_WINDOW);
            Assert.Equal(0, Field(result, "sign"));
            Assert.Equal(DUNGEON, Field(result, "sceneId"));
            CopyAwardModel award = (CopyAwardModel)Field(result, "data");
            Assert.Equal(3, award.Level);                              // cleared, without a death, in time
            Assert.Contains(award.ItemAwards, a => a.ItemId == 20001);  // the scene's pass award
            Assert.Contains(DataEntry.sceneModel.m_stageList, p => p.sceneId == DUNGEON && p.star == 3);
            Assert.Equal(vigour - 5, ServerRole(game).vigour);
            Assert.True(game.RunUntil(() => BagCount(20001) == 1, 5f), "the award is not in the bag");

            ProtoRequest.ReqLeaveDungeon();
            Assert.True(game.RunUntil(() => InScene<SceneCity>(CITY), 10f), "not back in the city");
        }
    }
}
