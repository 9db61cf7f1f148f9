/// <summary>
/// Runs the city scene. Setup loads the main view, adds the role, the skill system and the camera,
/// then asks the server for the entities already in view. While active, it listens for city sync
/// messages and moves other players in the same scene to the end point each message reports.
/// Teardown stops movement, hides the main view and sends Lua a close-window event for a fixed
/// window id.
/// </summary>
public class SceneCity : SceneBase {
    public override void destory() {
        base.destory();
        Singleton<MoveController>.Instance.Run(false);
        MainView.Instance.SetActive(false);
        Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, (object)100121, (object)null, (object)null);
    }

    protected override void InitGameObjectInScene() {
        base.InitGameObjectInScene();
        MainView.Instance.LoadMainView(true);
        AddRole();
        AddSkillReleaseSystem();
        InitCamera();
        // A Lv of -1 means no level-up is pending; any other value sends the level-update event to
        // Lua once the scene is set up.
        if (DataEntry.roleModel.LevelUpEventParam.Lv != -1) Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_ROLE_EVENT_UPDATE_LV, (object)null, (object)null, (object)null);

        // request visible entity in city
        Proto_C2S_Scene_Get_viewin proto = new Proto_C2S_Scene_Get_viewin();
        Engine.NetSocketManager.Instance.SendMessage(proto);
    }

    protected override void AddListener() {
        base.AddListener();
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Sync_city, On_S2C_Scene_Sync_city);
    }

    protected override void RemoveListener() {
        base.RemoveListener();
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Sync_city);
    }

    private void On_S2C_Scene_Sync_city(ProtoBase proto) {
        Proto_S2C_Scene_Sync_city sc = proto as Proto_S2C_Scene_Sync_city;

        // Drops sync messages for a scene other than the one the role is in, and skips ids with no
        // local EntityPlayer.
        if (sc.sceneProto != DataEntry.roleModel.SceneId) {
            return;
        }

        if (sc.roleId == DataEntry.roleModel.RoleId) {
            return; // ignore msg of main player and route
        }

        EntityPlayer ep = EntityManager.Instance.GetEntity(sc.roleId) as EntityPlayer;
        if (ep != null) {
            ep.SyncCityPosition(sc.endX, sc.endY, sc.endZ);
        }
    }

    public override void BuildSceneData(SceneVo sceneVo) {
        // The player state is reset before the base class builds the scene data.
        GlobalStateManager.PlayerState = GlobalState.PlayerState.NORMAL;
        base.BuildSceneData(sceneVo);
    }
    public override void BuildSceneRes(UnityEngine.GameObject kSceneGO, SceneVo sceneVo) {
        base.BuildSceneRes(kSceneGO, sceneVo);
        DataEntry.equipNoticeModel.EquipsMessage();
    }
}
