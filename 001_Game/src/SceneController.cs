/*
 * Drives scene switching for the game client: a lazily created singleton sets up a persistent main
 * camera and a table that maps scene-type numbers to scene handlers, then listens for the server's
 * enter-scene message. Each entry tears down the current scene, briefly collects lock-step object
 * packets, and asks the loader for the map. The load callback installs the handler, starts the
 * per-scene managers and opens windows chosen from the new and previous scene types.
 * DestroyCurrentScene undoes that manager setup, and SwitchAccountReset also clears account data;
 * SCENE_TYPE's helpers classify type numbers by range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using Engine.Utility;
using CameraManager;
using Pathfinding;
using AppDto;
using GameLoader.Utils;
using Object = UnityEngine.Object;

public struct SCENE_TYPE
{
    public const int SCENE_CITY = 1;
    public const int SCENE_PVE_STORY = 11;
    public const int SCENE_PVE_PATA = 12;
    public const int SCENE_PVE_ELITE = 20;
    public const int SCENE_PVE_HIDE = 21;
    public const int SCENE_PVE_OFFLINE_PK = 22;
    public const int SCENE_PVP_1V1 = 51;
    public const int SCENE_PVP_3V3 = 52;
    public const int SCENE_FLAGTOWER = 53;
    public const int SCENE_TOWER_5V5 = 54;


    /// <summary>
    /// A pure range test: every type from 51 up counts as PvP, so the flag tower (53) and 5v5 (54)
    /// types do too.
    /// </summary>
    public static bool IsPvpScene(int stype)
    {
        return stype >= SCENE_PVP_1V1;
    }
    public static bool IsPveScene(int stype)
    {
        // Types 11 to 50 count as PvE, so the offline PK type 22 is included.
        return stype >= SCENE_PVE_STORY && stype < SCENE_PVP_1V1;
    }
    public static bool IsCityScene(int stype)
    {
        // Anything below 11 counts as city, including 0, which InitSceneTypes maps to the login
        // handler.
        return stype < SCENE_PVE_STORY;
    }

    //是否需要跟随服务器进度
    public static bool IsNeedSync(int stype)
    {
        // Uses the same bound as IsPvpScene, so exactly the PvP types report that they need sync.
        return stype >= SCENE_PVP_1V1;
    }
}


/// <summary>
/// 场景控制类
/// </summary>
public class SceneController
{
    //----------------------
    public const float SCENE_BOARD_OFFSET = 2.0f;
    //----------------------

    protected Camera m_kCamera3D;
    public FbCamera fbCamera;

    protected GameObject m_GoScene;

    protected Resource m_Scene;

    protected Resource m_Light;

    //场景的map类型映射
    private Dictionary<int, SceneBase> m_sceneTypes;
    /// <summary>
    /// Handler of the loaded scene. It is assigned only in the load callback, so it stays null
    /// between DestroyCurrentScene and the end of the next load.
    /// </summary>
    private SceneBase m_currentScene;
    /// <summary>
    /// Id of the last fully loaded scene, written at the end of the load callback;
    /// SwitchAccountReset sets it back to -1.
    /// </summary>
    public int CurrSceneId = -1;

    /// <summary>
    /// Parameter object for the PvE intro window, reused across entries until DestroyCurrentScene
    /// drops it.
    /// </summary>
    private LuaEventParams.CheckPointParam m_CPTParam;

    public static SceneController Instance
    {
        get
        {
            // The first access runs the constructor, which builds the camera and registers
            // protocol listeners, so merely reading Instance has side effects.
            if (instance == null)
            {
                instance = new SceneController();
            }
            return instance;
        }
    }

    public static SceneController GetInstance()
    {
        return Instance;
    }

    private static SceneController instance;


    public SceneController()
    {
        // Camera, managers and the scene-type table must exist before the enter-scene listener can
        // fire.
        InitializeScene();

        //注册协议
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Scene_Enter_scene, on_S2C_Scene_Enter_scene);

        // The cache is created here because EnterMap clears it on every entry.
        m_cacheList_pkg_S2C_Scene_Judge_addobj = new List<Proto_S2C_Scene_Judge_addobj>();

        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Scene_Relive_countdown, on_Scene_Relive_countDown);
    }

    public SceneBase CurrentScene
    {
        get { return m_currentScene; }
    }

	private PropsProxy m_propsProxy;
	public  PropsProxy CurScenePropsProxy { get { return m_propsProxy; } }

    //通过Proto发送过来，进入场景时服务器决定哪些物件需要锁步
    public List<Proto_S2C_Scene_Judge_addobj> m_cacheList_pkg_S2C_Scene_Judge_addobj;

    /// <summary>
    /// 初始化场景
    /// </summary>
    private void InitializeScene()
    {

        GameDispatcher.AddEventListener(CSharpGameEvent.SCENE_EVENT_DESTROYCURRENT, DestroyCurrentScene);

        // =============================================================================
        //主层级3d摄像机
        if (GameTools.mainCamera != null)
        {
            // An existing main camera is reused as is; the far clip plane is only set on a newly
            // added camera.
            m_kCamera3D = GameTools.mainCamera;
        }
        else
        {
            m_kCamera3D = GameTools.mainCameraGO.AddComponent<Camera>();
            m_kCamera3D.farClipPlane = GameSettings.camerFarClipPlane;
        }

        // fbCamera is still unset during construction, so an FbCamera is always added to the main
        // camera object here.
        GameTools.mainCamera = m_kCamera3D;
        if (fbCamera == null)
            fbCamera = GameTools.mainCameraGO.AddComponent<FbCamera>();

        RestoreCamera();

        //============================================================================
        Object.DontDestroyOnLoad(m_kCamera3D);

        //摄像机层初始化
        GameTools.ResetGameObject(m_kCamera3D.transform);

        m_kCamera3D.orthographic = false;
        m_kCamera3D.tag = "MainCamera";
        m_kCamera3D.clearFlags = CameraClearFlags.SolidColor;
        //============================================================================
        //		初始化摄像机管理器
        CameraMgr.Instance.Init();

        // EntityManager starts running once at construction; later scene entries only call its
        // SceneInit.
        EntityManager.Instance.Run(true);

        UGUIHUDManager.GetInstance().InitHud(m_kCamera3D, true);

        // Runs last so that every handler is created after the camera and managers exist.
        InitSceneTypes();
    }



    //这么做是为了场景对象能够在所有的相机层下渲染,例如相机2渲染在支架表面
    public void RestoreCamera()
    {
        // ORs one bit per layer index. NpcTalkCullingMask overwrites this mask, so the load
        // callback calls this again to restore it.
        m_kCamera3D.cullingMask = (1 << LayerMask.NameToLayer("Default"))
               | (1 << LayerName.iNPCLayer)
               | (1 << LayerName.iSceneLayer)
               | (1 << LayerName.iModelLayer)
                     | (1 << LayerName.iEffectLayer)
                     | (1 << LayerName.iGroundLayer)
                     | (1 << LayerName.iWallLayer)
                     | (1 << LayerName.iAirWallLayer)
                     | (1 << LayerName.iHinderLayer)
                     | (1 << LayerName.iShadowProjectorLayer)
                         | (1 << LayerName.iOffScreenRenderingLayer)
               | (1 << LayerName.iFrontObject);
    }
    /// <summary>
    /// 拍剧情对话框时设置的特殊相机层
    /// </summary>
    public void NpcTalkCullingMask()
    {
        // Sets every bit except the model layer, so the camera draws all layers, including ones
        // the normal mask leaves out, but hides models.
        m_kCamera3D.cullingMask = ~(1 << LayerName.iModelLayer);

    }
    /// <summary>
    /// 初始化场景类型
    /// </summary>
    private void InitSceneTypes()
    {
        m_sceneTypes = new Dictionary<int, SceneBase>();
        // One handler object serves several type keys: the single ScenePVE instance is shared by
        // types 11, 12, 20 and 21, so any state it keeps carries over between those scene types.
        ScenePVE s1 = new ScenePVE();
        SceneLogin s2 = new SceneLogin();
        SceneCity s3 = new SceneCity();
        ScenePVP s4 = new ScenePVP();
        SceneFlagTower s5 = new SceneFlagTower();
        SceneOfflinePK s7 = new SceneOfflinePK();
        SceneTower5V5 s8 = new SceneTower5V5();

        m_sceneTypes.Add(0, s2);
        m_sceneTypes.Add(11, s1);
        m_sceneTypes.Add(12, s1);
        m_sceneTypes.Add(20, s1);
        m_sceneTypes.Add(21, s1);
        m_sceneTypes.Add(1, s3);
        m_sceneTypes.Add(51, s4);
        m_sceneTypes.Add(52, s4);
        m_sceneTypes.Add(53, s5);
        m_sceneTypes.Add(22, s7);
        m_sceneTypes.Add(54, s8);
    }

    private void on_S2C_Scene_Enter_scene(ProtoBase proto)
    {
        Proto_S2C_Scene_Enter_scene pkg = proto as Proto_S2C_Scene_Enter_scene;
        // Read before EnterSceneInfo overwrites the role's scene id, so EnterMap can still compare
        // against the previous scene.
        int tmpOldSceneId = DataEntry.roleModel.SceneId;

        DataEntry.roleModel.EnterSceneInfo(pkg);
        // A positive sync field switches the new scene to exact server sync.
        Instance.EnterMap(DataEntry.roleModel.SceneId, tmpOldSceneId, pkg.sync > 0);

    }


    /// <summary>
    /// 跳转到当前地图
    /// </summary>
    /// <param name="sceneId"></param>
    /// <param name="oldSceneId"></param>
    public void EnterMap(int sceneId, int oldSceneId, bool isSync)
    {
        // The trigger and AfterSceneId are set before the lookup, so both still happen when the id
        // is unknown and the method returns early.
        Singleton<ScriptTriggerManager>.Instance.Trigger("ENTER_SCENE", sceneId.ToString());
        SceneVo sceneVo = DataEntry.sceneModel.GetSceneVo(sceneId);
        DataEntry.sceneModel.AfterSceneId = sceneId;

        if (sceneVo == null)
        {
            Logger.Log("找不到场景id：" + sceneId);
            return;
        }
        DataEntry.roleModel.SceneType = sceneVo.stype;

        // Pads the prefab id to three digits: 7 becomes "007" and 42 becomes "042", while 1234
        // stays "1234".
        string mapId = string.Format("{0:D3}", sceneVo.prefabid);

        // The previous scene is torn down before the new load starts.
        if (m_currentScene != null)
        {
            //这里记录下目前场景里所有模型的最后使用时间
            DestroyCurrentScene();
        }

        //注册协议
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Scene_Judge_addobj, On_S2C_Scene_Judge_addobj);
        // These two listeners are active only while this load runs; the callback removes them, so
        // the cache holds only packets that arrive during this entry.
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Scene_Obj_sync, On_S2C_Scene_Obj_sync);

        m_cacheList_pkg_S2C_Scene_Judge_addobj.Clear();
        // Only the newest object-sync packet is kept, and it is reset so that data from an earlier
        // entry cannot leak in.
        m_objsync = null;

        // Captured before the load, so CreateTime is the server second when the request was made,
        // not when loading finished.
        int StartTime = TimeManager.Instance.ServerSec;
        SceneBase scene = m_sceneTypes.GetValue(sceneVo.stype);

        scene.fbCamera = fbCamera;
        // Scene data is built right away, but resources are built only in the callback, once the
        // scene GameObject exists.
        scene.BuildSceneData(sceneVo);
        scene.ExactSync = isSync;

        SceneLoaderMgr.ON_LOAD_FINISH OnLoadFinish = delegate (GameObject kSceneGO)
        {
            // Assigned first so the CurrentScene checks below see the new handler.
            m_currentScene = scene;

            //接受完收到的的东西后取消侦听协议
            ProtocolMediator.GetInstance().RemoveCmdListener(ProtoMap.ID_S2C_Scene_Judge_addobj);
            ProtocolMediator.GetInstance().RemoveCmdListener(ProtoMap.ID_S2C_Scene_Obj_sync);

            scene.BuildSceneRes(kSceneGO, sceneVo);

            scene.SceneLoaded();

            GameDispatcher.DispatchToLua(CSharpGameEvent.SCENE_EVENT_SCENE_SWAP, null, null);

            if (kSceneGO.GetComponent<SceneView>() == null)
            {
                kSceneGO.AddComponent<SceneView>();
            }

			// The field can be null if the loaded scene has no PropsProxy component.
			m_propsProxy = kSceneGO.GetComponent<PropsProxy> ();


            Singleton<MouseManager>.Instance.Run(true);

            Singleton<TouchManager>.Instance.Run(true);

            KeyManager.Instance.Run(true);

            //门管理器
            DoorManager.Instance.Init();

            Singleton<PickItemManager>.Instance.Init();

            Singleton<CardMananger>.Instance.Init();

            Singleton<LuaCallBackManager>.Instance.Init();

            //物件管理器
            EntityManager.Instance.SceneInit();

            Singleton<NpcManager>.Instance.Init();

            ShowPVEIntroduction(scene, sceneVo);

            // The tick check runs before the timing values are stored on the scene.
            TimeManager.Instance.DoServerTickCheck(0);
            scene.CreateTime = StartTime;
            scene.StartRecordTime(StartTime);

            if (Instance.CurrentScene is SceneCity)
            {
                Singleton<MoveController>.Instance.SetActiveJoyStick(true);
            }
            if (Instance.CurrentScene is SceneFight)
            {
                UGUIHUDManager.GetInstance().ShowGoTip(true);

            }
            SceneVo lastSceneVo = DataEntry.sceneModel.GetSceneVo(oldSceneId);
            if (lastSceneVo != null)
            {
                // Returning to the city (type 1) from a type-12 scene opens window 100123.
                if (sceneVo.stype == 1 && lastSceneVo.stype == SCENE_TYPE.SCENE_PVE_PATA)
                {
                    Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100123, null, null);
                }
            }
            DataEntry.signModel.OpenSignInPanel(sceneVo.stype);
            CurrSceneId = sceneId;
            // City scenes turn chat back on. BeforeSceneId still holds the previously entered
            // scene here, because it is updated only at the end of this callback.
            if (sceneVo.stype.Equals(1))
            {
                MainView.Instance.SetChatActive(true);

                if (DataEntry.sceneModel.SceneId != 0)
                {
                    if (DataEntry.sceneModel.GetSceneVo(DataEntry.sceneModel.BeforeSceneId).stype==11)
                    {
                        // The flag is consumed: only the first return after it is set passes true
                        // to the window.
                        if (DataEntry.sceneModel.updateFlag)
                        {
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100121, true, null);
                            DataEntry.sceneModel.updateFlag = false;
                        }
                        else
                        {
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100121, null, null);
                        }
                    }
                }

            }
            // Undoes any NPC-talk culling mask left over from the previous scene.
            RestoreCamera();
            // Promotes this entry's id, so the next load sees this scene as the one before.
            DataEntry.sceneModel.BeforeSceneId = DataEntry.sceneModel.AfterSceneId;
            CameraMgr.Instance.Refresh();
        };

        // The loader only gets a two-way mode: 1 for the city and 2 for every other type.
        int stype = sceneVo.stype == 1 ? 1 : 2;

        DataEntry.ThirdLoad();

        Singleton<SceneLoaderMgr>.Instance.Load(sceneId, mapId, OnLoadFinish, null, stype);

    }

    /// <summary>
    /// 标记场景内模型的最后使用时间
    /// </summary>
    /// <param name="sceneId"></param>
    private void MarkModelLastUseTime(int sceneId)
    {

    }
    /// <summary>
    /// 显示PVE过关小介绍
    /// </summary>
    private void ShowPVEIntroduction(SceneBase scene, SceneVo sceneVo)
    {
        //显示PVE过关小介绍
        if (scene is ScenePVE && sceneVo.introIcon > 0)
        {
            // The same parameter object is reused until DestroyCurrentScene nulls it.
            m_CPTParam = m_CPTParam == null ? new LuaEventParams.CheckPointParam() : m_CPTParam;
            m_CPTParam.index = sceneVo.introIcon;
            m_CPTParam.desc = sceneVo.introDesc;
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10053, m_CPTParam, null);

            // Touch input is resumed after the intro window opens.
            Singleton<TouchManager>.Instance.Resume();
        }
    }

    /// <summary>
    /// 销毁上个场景
    /// </summary>
    public void DestroyCurrentScene()
    {
        // Reverses the manager setup done in EnterMap's load callback. This can also be reached
        // through the destroy-current event, and it runs even when no scene is loaded.
        Singleton<NpcManager>.Instance.Destruct();
        Singleton<MouseManager>.Instance.Run(false);
        Singleton<TouchManager>.Instance.Run(false);

        UGUIHUDManager.GetInstance().RemoveAllHud();

        IzCustomImpactManager.GetInstance().ClearImpactObject();

        Singleton<PickItemManager>.Instance.Destruct();

        Singleton<CardMananger>.Instance.Destruct();

        DoorManager.Instance.Destruct();

        Singleton<LuaCallBackManager>.Instance.Destruct();

        Singleton<CopyTimeManager>.Instance.Destruct();
        
        SoundManager.Instance.Destruct();

        CopyStoryManager.Instance.Destruct();

        // The camera controller is reset only when it has a camera attached.
        if (CameraManager.CameraMgr.Instance.CameraCtrl.camera != null)
        {
            CameraManager.CameraMgr.Instance.CameraCtrl.Reset(null, 0);
        }

        // The handler is destroyed and cleared so that CurrentScene reads null until the next load
        // finishes.
        if (m_currentScene != null)
        {
            MarkModelLastUseTime(m_currentScene.Id());
            m_currentScene.destory();
            m_currentScene = null;
        }

        m_CPTParam = null;
        Singleton<LuaCallBackManager>.Instance.Reset();

        Singleton<PvpTowerPanel>.Instance.Destruct();

        EntityMainRole.Instance.ResetSkillCD();  
  


    }

    /// <summary>
    /// 前面摄像机等没有reset是为了场景不反复创建。而这个接口就是为了防止带来的数据遗留
    /// </summary>
    public void SwitchAccountReset(bool resetMusic = false)
    {
        // The socket is shut down before role data is cleared, so server messages arriving during
        // teardown are not applied to a half-reset role.
        SceneLoaderMgr.hasEnterScene = false;
        NetSocketManager.Instance.Destruct();
        ProtocolMediator.GetInstance().RemoveCmdListener(ProtoMap.ID_S2C_Bag_RetBagInfo);
        EntityMainRole.Instance.Destruct();
        DataEntry.tradeModel.Destruct();
        DataEntry.roleModel.Destruct();//这句必须有，切帐号会有各种奇怪的错误
        Singleton<MoveController>.Instance.SetActiveJoyStick(false);

        MainView.Instance.teamHead.ShowHeadInfo(false);

        MainView.Instance.EquipTipsShow(false);
        MainView.Instance.SetChatActive(false);
        DataEntry.chatModel.ClearMsgRecord();
        DataEntry.messageTipModel.ResetState();
        DataEntry.friendModel.Clean();
        GameTools.isOpenSignInPanel = 1;
        // Runs before DestroyCurrentScene, which is called unconditionally and also tears down the
        // scene managers.
        CurrSceneId = -1; //标识当前为空，进入第一个场景的时候，模型数据才能正确
        DestroyCurrentScene();
        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_OFF, 11008);
        // The UI music plays only when the caller asks for it.
        if (resetMusic) SoundManager.Instance.PlayUIBGMusic();

        //切帐号，把中断面板列表析构
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10002, null, null);
    }


    protected void On_S2C_Scene_Judge_addobj(ProtoBase proto)
    {
        Proto_S2C_Scene_Judge_addobj pkg = proto as Proto_S2C_Scene_Judge_addobj;
        //注意进入场景的时候服务器会给那些物件加入锁步
        m_cacheList_pkg_S2C_Scene_Judge_addobj.Add(pkg);
    }
    public Proto_S2C_Scene_Obj_sync m_objsync = null;
    protected void On_S2C_Scene_Obj_sync(ProtoBase proto)
    {
        // Each packet overwrites the last one, so only the newest sync is kept for the scene.
        m_objsync = proto as Proto_S2C_Scene_Obj_sync;

    }

    protected void on_Scene_Relive_countDown(ProtoBase proto)
    {
        Proto_S2C_Scene_Relive_countdown pkg = proto as Proto_S2C_Scene_Relive_countdown;
        // Countdowns for other roles are ignored; only the main role's countdown is stored on its
        // current fight scene.
        if (pkg.roleId == DataEntry.roleModel.RoleId)
        {
            SceneFight sf = EntityMainRole.Instance.Scene as SceneFight;
            sf.m_StayDeTime = pkg.countdown;
        }
    }
}
