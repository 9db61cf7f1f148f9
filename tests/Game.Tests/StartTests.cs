/*
 * Starts a fresh GameHarness per test and follows the start path to the city, then checks that
 * server and client agree on the created role and current scene, that the server picked in the
 * login window's list is the one used, and that a dungeon load shows a reset loading panel with
 * one of the loading tips.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The start: loading, the Lua login window, login through the server stand-in, the city.
[Collection("Game")]
public class StartTests
{
    [Fact]
    public void StartReachesTheCityWithTheMainRoleInIt()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("tester");

            // Exactly one role exists on the server, and its id is both the client's RoleId and
            // the main role's gid.
            GameServer.Role created = Assert.Single(game.Server.world.roles.Values);
            Assert.Equal("tester", created.account);
            Assert.Equal(created.id, DataEntry.roleModel.RoleId);
            Assert.Equal(game.Server.world.citySceneId, SceneController.Instance.CurrSceneId);
            Assert.Equal(created.id, SceneController.Instance.CurrentScene.mainRole.gid);
        }
    }

    [Fact]
    public void TheServerChosenInTheLoginWindowsListIsTheOneLoggedInto()
    {
        using (GameHarness game = new GameHarness())
        {
            // A second server, the stand-in; the first, which the login takes unless another is chosen, has nobody there.
            string list = Path.Combine(Application.dataPath, "server.xml");
            string servers = File.ReadAllText(list);
            // The first server entry is copied and its index, id and name rewritten to make a
            // second entry.
            string second = Regex.Match(servers, "<server [^>]*/>").Value.Replace("index=\"0\" id=\"1\" name=\"本地服\"", "index=\"1\" id=\"2\" name=\"二服\"");
            // The port rewrite runs on the old text before the copy is appended, so only the
            // copied entry keeps the real port.
            File.WriteAllText(list, Regex.Replace(servers, "port=\"\\d+\"", "port=\"1\"").Replace("</root>", second + "</root>"));

            Transform grid = null;
            // grid is assigned inside the predicate so the found list is kept.
            Assert.True(game.RunUntil(() => (grid = GameObject.Find("UGUIServerList/ServerList/Grid")?.transform) != null, 10f), "no server list");
            Assert.Equal(new[] { "本地服", "二服" }, grid.Cast<Transform>().Where(i => i.gameObject.activeSelf).Select(i => i.Find("txtField").GetComponent<Text>().text));
            // The second server is chosen before StartToCity, which then logs into it.
            EventSystem.Click(grid.Cast<Transform>().Single(i => i.Find("txtField").GetComponent<Text>().text == "二服").gameObject);
            game.StartToCity("picky");
            Assert.Equal("二服", DataEntry.loginModel.serverName);
        }
    }

    [Fact]
    public void SceneChangesLoadingScreenStartsAfreshWithALoadingTip()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("traveller");
            ProtoRequest.ReqEnterDungeon(2001);
            Assert.True(game.RunUntil(() => SceneLoaderMgr.isLoading, 5f), "no scene load");
            Transform panel = UIMainLoading.Instance.transform.Find("Panel");
            Assert.True(panel.gameObject.activeSelf);
            // A fresh load starts with an empty title and 0%.
            Assert.Equal("", panel.Find("txtTitle").GetComponent<Text>().text);
            Assert.Equal("0%", panel.Find("txtPercent").GetComponent<Text>().text);
            Assert.Contains(panel.Find("txtTip").GetComponent<Text>().text, new[] { "按住摇杆可以移动角色", "释放技能前注意冷却时间" });
        }
    }
}
