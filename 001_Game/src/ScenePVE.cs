/*
 * Runs a PVE fight scene. On entry it resets a timer and sends the scene view request. Each tick
 * advances a two-phase timer. After more than 1.5 seconds, it runs a registered Lua scale
 * callback. About 0.2 seconds later it closes the dungeon pass-result animation window and stops.
 * MissionComplete reports victory or failure to the server, then shuts down triggers, enemies,
 * buffs and sound.
 */
using UnityEngine;
using Module.Log;
using Module.SceneMapMaskNavigation;
using Engine;

public class ScenePVE : SceneFight
{
    /// <summary>
    /// Seconds before the Lua callback fires. For example, at dt 0.02 that is the 76th tick, when
    /// the total first exceeds 1.5.
    /// </summary>
    private const float TOTAL_TIME = 1.5f;
    private float m_RecordTime = .0f;

    IzCommonEffect effect;
    

    public override void destory()
    {
        base.destory();
    }

    protected override void InitGameObjectInScene()
    {
        base.InitGameObjectInScene();

        InitEffect();

        m_RecordTime = .0f;
        isWait = false;

        Proto_C2S_Scene_Get_viewin req = new Proto_C2S_Scene_Get_viewin();
        NetSocketManager.Instance.SendMessage(req);
    }

    public override void OnTick(float dt)
    {
        base.OnTick(dt);
        CheckPointEffect(dt);
    }

    private void CheckPointEffect(float dt)
    {
        // -1 marks the timer as finished. InitGameObjectInScene resets it to 0 to start it again.
        if (m_RecordTime == -1) 
				return;
        m_RecordTime += dt;
        if (m_RecordTime != -1 && m_RecordTime > TOTAL_TIME&&!isWait)
        {
            m_RecordTime = -1f;
            PreformLuaCallBack();
	        isWait = true;
			// Restarts at 0 so the second phase measures its 0.2-second delay from the callback.
			m_RecordTime = .0f;  
        }else if(isWait&& m_RecordTime > 0.2f)
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, CSharpWindowType._10053_Window_DungonPassResult_Anim, null, null);
            m_RecordTime = -1f;
        }
    }

    private void PreformLuaCallBack()
    {
        // The callback is called, and the callback manager reset, only when a Lua callback is
        // registered.
        if (DoTweenForLua.LuaScaleCallBackFunc != null)
        {
            DoTweenForLua.LuaScaleCallBackFunc();
			LuaCallBackManager.Instance.Reset ();
        }
    }

	private bool isWait = false;
	private float tick = 0;
    protected void InitEffect()
    {
    }

	private void ShieldActivate(float delta)
	{
		tick += 0.02f;
		if(tick < 1)
		{
			effect.m_kGO.transform.localScale = new Vector3(tick*2,tick*3,tick*2);
		}else
		{
			GlobalTimer.Instance.fixedUpdate -= ShieldActivate;
		}
	}

    public override void MissionComplete(bool bVictory)
    {

        if (bVictory)
        {
            //向服务器发送通关胜利消息
            int retainHp = EntityMainRole.Instance.GetAttributeAsInt(InnerAttrType.HP);
            // Reports the main role's remaining HP along with this scene's Id.
            ProtoRequest.ReqSceneSingleVictory(Id(), retainHp);

            QuickTips.ShowGreenQuickTips("通关胜利");
            m_triggerMgr.Stop();
            EntityManager.Instance.KillAllButPlayers();

			Buff.BuffMgr.Instance.RemoveObj(EntityMainRole.Instance);
            EntityMainRole.Instance.ActionBegin_Const(36, true);
        }
        else // Defeat
        {
            ProtoRequest.ReqSceneMissionFail(Id());

            QuickTips.ShowRedQuickTips("通关失败");
            m_triggerMgr.Stop();
            EntityManager.Instance.KillAllButPlayers();

            Buff.BuffMgr.Instance.RemoveObj(EntityMainRole.Instance);
        }

        // Both the victory and defeat branches end by stopping sound and hiding the go tip.
        SoundManager.Instance.StopSoundAudio();
	 	
        UGUIHUDManager.GetInstance().ShowGoTip(false);
    }
}
