using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start (issues 4, 5, 7): loading, the Lua login window, login through the server stand-in, the city.
[Collection("Game")]
public class StartTests
{
    [Fact]
    public void StartReachesTheCityWithTheMainRoleInIt()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("tester");

            GameServer.Role created = Assert.Single(game.Server.world.roles.Values);
            Assert.Equal("tester", created.account);
            Assert.Equal(created.id, DataEntry.roleModel.RoleId);
            Assert.Equal(game.Server.world.citySceneId, SceneController.Instance.CurrSceneId);
            Assert.Equal(created.id, SceneController.Instance.CurrentScene.mainRole.gid);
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
            Assert.Equal("", panel.Find("txtTitle").GetComponent<Text>().text);
            Assert.Equal("0%", panel.Find("txtPercent").GetComponent<Text>().text);
            Assert.Contains(panel.Find("txtTip").GetComponent<Text>().text, new[] { "按住摇杆可以移动角色", "释放技能前注意冷却时间" });
        }
    }
}
