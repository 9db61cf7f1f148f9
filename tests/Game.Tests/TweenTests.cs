/*
 * Runs a DOTween tween the way the game does: Lua code calls DoTweenForLua to slide a
 * RectTransform and set an end callback, and the test steps the engine frame by frame, checking
 * the halfway position and the callback.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

// DOTween as the game uses it: a tween started from Lua through DoTweenForLua's wrap.
[Collection("Game")]
public class TweenTests
{
    public TweenTests()
    {
        // Engine and tween state are shared across the Game collection, so each test starts with
        // no frames run and no tweens left over.
        EngineLoop.Reset();
        DOTween.Clear(true);
    }

    [Fact]
    public void LuaSlidesAPanelAndIsCalledBackAtTheEnd()
    {
        GameObject panel = new GameObject("Panel", typeof(RectTransform));
        RectTransform rect = panel.GetComponent<RectTransform>();
        LuaScriptMgr lua = new LuaScriptMgr();
        lua.DoString(@"
            function slide(rect)
                DoTweenForLua.SetEase(1)
                DoTweenForLua.DOLocalMoveXForLua(rect, 100, 0.5, function(tag) arrived = tag end, 'done')
            end");
        lua.GetLuaFunction("slide").Call(rect);

        // Ten frames of 0.025 s reach 0.25 s, half of the 0.5 s tween, so x should be 50 of 100
        // and the callback not yet run.
        for (int i = 0; i < 10; i++)
            EngineLoop.RunFrame(0.025f);
        Assert.Equal(50f, rect.localPosition.x, 1);
        Assert.Null(lua.DoString("return arrived")[0]);

        // Eleven more frames reach 0.525 s, past the end.
        for (int i = 0; i < 11; i++)
            EngineLoop.RunFrame(0.025f);
        Assert.Equal(100f, rect.localPosition.x, 3);
        Assert.Equal("done", lua.DoString("return arrived")[0]);
    }
}
