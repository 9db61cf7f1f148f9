/*
 * Checks that Lua chunks run through the game's LuaManager read the logged-in role's models, hear
 * a server answer through a Lua listener on the protocol mediator, and get from engine wraps the
 * same answers C# gives. Each test builds its own GameHarness, which resets the game's statics,
 * and reaches the city before any Lua runs.
 */
using System;
using Engine;
using LuaInterface;
using Xunit;

// Lua: scripts run through the game's LuaManager reach the C# wraps and get the C# answers.
[Collection("Game")]
public class LuaTests
{
    // Runs a chunk through LuaManager, the way the game calls into Lua, and gives its first result.
    static object Lua(string chunk)
    {
        // The chunk is only compiled here; a chunk that fails to compile gives no LuaFunction,
        // which the NotNull assert reports before Call.
        LuaFunction compiled = Singleton<LuaManager>.Instance.CallFunction("load", chunk) as LuaFunction;
        Assert.NotNull(compiled);
        object[] results = compiled.Call();
        // A chunk that returns nothing reads as null, so callers can poll a Lua global until it is
        // set.
        return results == null || results.Length == 0 ? null : results[0];
    }

    [Fact]
    public void ModelWrapsReadTheLoggedInRole()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("modeller");
            Assert.Equal(DataEntry.roleModel.Name, Lua("return DataEntry.roleModel.Name"));
            // Numbers from Lua go through Convert.ToInt32 so the comparison does not hang on the
            // boxed type Lua hands back.
            Assert.Equal(DataEntry.roleModel.RoleId, Convert.ToInt32(Lua("return DataEntry.roleModel.RoleId")));
            Assert.Equal(DataEntry.roleModel.GetMoneyValue(3), Convert.ToInt32(Lua("return DataEntry.roleModel:GetMoneyValue(3)")));
            // RoleModel's wrap is registered over BaseModel's, so the base field is reached through it.
            Assert.Equal(DataEntry.roleModel.isInitData, Lua("return DataEntry.roleModel.isInitData"));
            Assert.Equal(true, Lua("local m = BaseModel.New() m.isInitData = true return m.isInitData"));
        }
    }

    [Fact]
    public void LuaListenerOnTheMediatorReceivesTheServersAnswer()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("listener");
            // heard is a Lua global the callback sets; it stays nil until the reply to
            // ReqOthersInfo is dispatched during the frames RunUntil runs.
            Lua("Engine.ProtocolMediator.Instance:AddCmdListenerLua(" + ProtoMap.ID_S2C_Role_RetRoleInfo + ", function(p) heard = p end)");
            ProtoRequest.ReqOthersInfo(DataEntry.roleModel.RoleId);

            Assert.True(game.RunUntil(() => Lua("return heard") != null, 10f));
            Assert.IsType<Proto_S2C_Role_RetRoleInfo>(Lua("return heard"));
        }
    }

    [Fact]
    public void EngineWrapsAnswerFromTheirClasses()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("engineer");
            Assert.Equal(true, Lua("return Engine.ResourceManager.Instance:IsDone('" + URLConst.LUA_CONFIG + "')"));
            // 1282 is 5 × 256 + 2.
            Assert.Equal(1282, Convert.ToInt32(Lua("return UtilsForLua.MakeProtoID(5, 2)")));
            Assert.IsType<ByteArray>(Lua("return UtilsForLua.CreateByteArray()"));
            // 8 is 1 << 3.
            Assert.Equal(8, Convert.ToInt32(Lua("return LuaLib.LuaExtendLib.GetLayerMask(3)")));
            Assert.Equal(true, Lua("return LuaLib.LuaExtendLib.IsNullObj(nil)"));
            Assert.Equal(UGUIExtend.UGUIComponentType.SLIDER, Lua("return UGUIExtend.UGUIComponentType.SLIDER"));
            Assert.Equal(true, Lua("return UGUIExtend.UGUIComponentType.IntToEnum(2) == UGUIExtend.UGUIComponentType.SLIDER"));
            Assert.NotNull(Lua("return DataEntry.sceneModel"));
        }
    }
}
