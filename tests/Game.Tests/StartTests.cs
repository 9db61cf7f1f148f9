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
}
