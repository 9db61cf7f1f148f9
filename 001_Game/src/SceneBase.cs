/*
 * Runs one loaded game scene. It takes the scene's config and prefab and spawns the configured
 * objects as typed entities through the single AddObj dispatcher, keeping them in step with the
 * network. Its per-frame tick drives scene triggers, delayed group spawns, time-scale recovery and
 * pending navigation. Setup must go BuildSceneData, then BuildSceneRes, which registers touch,
 * tick, Lua and protocol listeners before spawning the first objects; destory undoes all of it.
 * Whether objects are spawned locally or rebuilt from server packets depends on ExactSync and on
 * whether the main role is the judge, and only the judge reports adds and removes to the server.
 * Every add and removal updates a per-group live count whose drop to zero raises a GroupDead
 * trigger event, and NewRoleLog reports new-hand steps for first-time roles.
 */
using Engine;
using UnityEngine;
using DataCenter;
using System.Collections.Generic;
using Proto;
using SkillSystem;
using Entities;
using System;
using Entities.Controller;
using Scene.Channel;
using Engine.Utility;
using DG.Tweening;
using Engine.Ext;
using GameLogic;
using GameLogic.Test;
using Skill.SkillEditor;
using Entities.DataLoader;
using GameLogic.Newhand;
using Trigger;
/// <summary>
/// The empty virtual hooks (ShowBossEffect, SyncOutObjViewin, MissionComplete, StartRecordTime,
/// SceneLoaded) do nothing in this class, so any behaviour they carry must come from an override.
/// OnTick runs only while AddListener's TickManager registration is in place.
/// </summary>
public class SceneBase : ITick {
	/// <summary>
	/// Sends a new-hand step to the server only while the logged-in role is a first role, choosing
	/// the step from the scene id and group pair. For example, sceneId 1000 (the value of
	/// NEW_ROLE_THIRD_MONSTER) with group 6 sends step 800, scene 1010 with group 1 sends 1900, and
	/// scene 1 with group 0 sends 1400. Any other pair sends nothing. Callers pass group 0 when the
	/// scene is built, and the group id when a group is spawned or queued.
	/// </summary>
	public void NewRoleLog(int sceneId,int group) {
		if (DataEntry.loginModel.firstRole == false) return;
		if (sceneId == NEW_ROLE_THIRD_MONSTER) {
			if (group == 4) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_FIRST_MONSTER);
			} else if (group == 6) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_SEC_MONSTER);
			} else if (group == 8) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_THIRD_MONSTER);
			} else if (group == 9) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_BOSS);
			} else if (group == 1) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_COPY_RESULT);
			} 
			else if (group == 0) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_SCENE);
			}
		} else if(sceneId == 1010) {
			if (group == 0) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_ENTRY_COPY);
			} else if (group == 1) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_FINISH_COPY);
			}
		} else if(sceneId == 1) {
			if (group == 0) {
				ProtoRequest.On_C2S_Login_Newhand_step (NEW_ROLE_ENTRY_CITY);
			}
		}
	}

    public const float SCENE_BOARD_OFFSET = 2.0f;
    public const string DIALOGUE_NAME = "1030";

	/// <summary>
	/// Music path, built in BuildSceneRes as "scene/" followed by the sound name looked up by the
	/// scene config's soundId.
	/// </summary>
	public string sceneMusicName;

    /// <summary>
    /// Mediator fetched once when the scene object is constructed. AddListener and RemoveListener
    /// register and drop protocol handlers on it by protocol id.
    /// </summary>
    protected ProtocolMediator m_protoMediator = ProtocolMediator.GetInstance();
    /// <summary>
    /// When true, only the judge client spawns scene objects and reports them, while the other
    /// clients rebuild them from server packets. When false, every client spawns locally. Starts
    /// true, and destory sets it back to true.
    /// </summary>
    protected bool m_isExactSync = true;
    protected EntityMainRole m_role;
    /// <summary>
    /// Live entity count per group id. AddObj adds one for each created entity and RecordObjDead
    /// subtracts one, raising GroupDead once the count reaches zero or less.
    /// </summary>
    private Dictionary<int, int> m_dicGroupEntityCount = new Dictionary<int, int>();
	/// <summary>
	/// One context reused for every ObjAdd event, so its "order" parameter is overwritten on each
	/// add.
	/// </summary>
	private TriggerEventContext m_objaddEventContext = new TriggerEventContext();
    public SceneVo m_sceneVo;
    protected TriggerMgr m_triggerMgr;
    /// <summary>
    /// m_LifeTime is copied from the config's tmlimit in BuildSceneData. m_CreateTime is only read
    /// and written through the CreateTime property.
    /// </summary>
    protected int m_CreateTime;
    protected int m_LifeTime;
    /// <summary>
    /// Exposed through isFinal and reset to false in destory.
    /// </summary>
    protected bool m_isFinal = false;
    /// <summary>
    /// Countdown before Time.timeScale goes back to 1; zero means no slow motion is pending.
    /// OnTimeScale sets it and OnTick counts it down.
    /// </summary>
    private float timeScaleRecoverTime = 0.0f;
    protected Camera m_kCamera3D;
    /// <summary>
    /// InitCamera and ChangeCamera only forward to this camera, so it must be assigned before
    /// either is called.
    /// </summary>
    public FbCamera fbCamera;
    protected GameObject m_kSceneGO;

    /// <summary>
    /// Cached scene child transforms, each filled lazily by its property further down on first use.
    /// </summary>
    protected Transform m_bornTrans;
    protected Transform m_skillTrans;
    protected Transform m_monsterTrans;
    protected Transform m_doorTrans;
    protected Transform m_blockTrans;
    protected Transform m_npcTrans;
    protected Transform m_dropTrans;
    protected Transform m_playerTrans;
    protected Transform m_TouchUpdater;
    protected Transform m_MoveUpdater;
    /// <summary>
    /// Pending navigation requests from Lua. A non-zero m_findNpcId, or m_findingPosition set to
    /// true, is consumed and cleared by the next OnTick.
    /// </summary>
    private int m_findNpcId;
    private Vector3 m_findPosition;
    private bool m_findingPosition;
    /// <summary>
    /// Trigger counters keyed by id, accumulated by UpdateCounter and cleared in destory.
    /// m_counterEventContext is the shared context for their Counter events.
    /// </summary>
    private Dictionary<int, int> m_CounterDic = new Dictionary<int, int>();
    private TriggerEventContext m_counterEventContext = new TriggerEventContext();

    /// <summary>
    /// State for delayed group spawning. The four m_tobespawn lists are parallel, with one entry
    /// per queued group at the same index, and must always grow and shrink together.
    /// m_toberemovedSpawner collects the indices of exhausted groups during a tick. BuildSceneRes
    /// creates all five.
    /// </summary>
    private List<int> m_toberemovedSpawner;
    private List<float> m_tobespawnGroupIntervals;
    private List<float> m_tobespawnGroupCounters;
    private List<Vector3> m_tobespawnGroupPoses;
    private List<List<SceneObjVo>> m_tobespawnGroup;

    /// <summary>
    /// Set once PlayVictorEff has run, so the victory slow motion and camera play at most once per
    /// scene; BuildSceneData clears it.
    /// </summary>
    public bool m_isVictorEffPlayed = false;
    /// <summary>
    /// Entity handed to the camera manager when the victory effect plays; reset to null in
    /// BuildSceneData.
    /// </summary>
    public EntityBase m_theLastOne;

    /// <summary>
    /// Quaternions built in BuildSceneRes for the victory camera. rote turns a vector diffAngle
    /// degrees about the Y axis, and initrote turns it initAngle degrees.
    /// </summary>
    private float m_quaY;
    private float m_quaW;
    private Quaternion rote;

    private float m_initquaY;
    private float m_initquaW;
    private Quaternion initrote;

    /// <summary>
    /// Victory camera offset from the previous VictorCameraPos call, plus the cached focus point.
    /// m_specialFocusCount counts calls so that only the first call starts the orbit from scratch.
    /// </summary>
    private Vector3 m_lastCameraPos;
    private Vector3 m_focusPos;
    /// <summary>
    /// The initializer reads EntityMainRole.Instance when the scene object is constructed.
    /// focusTarget falls back to the main role whenever this field is null.
    /// </summary>
    private EntityBase m_focusTarget = EntityMainRole.Instance;
    private int m_specialFocusCount = 0;

    /// <summary>
    /// diffAngle is the orbit step per VictorCameraPos call and initAngle is the starting turn,
    /// both in degrees. cameraDis is the length of the camera offset and cameraHeight is the weight
    /// of the up vector in its direction.
    /// </summary>
    private double diffAngle = 2.75;
    private float cameraDis = 6.5f;
    private float cameraHeight = 1.25f;

    private double initAngle = -240.0d;
	/// <summary>
	/// New-hand step ids sent by NewRoleLog through ProtoRequest.On_C2S_Login_Newhand_step.
	/// </summary>
	private const int NEW_ROLE_SCENE = 400;
	private const int NEW_ROLE_FIRST_MONSTER = 600;
	private const int NEW_ROLE_SEC_MONSTER = 800;
	private const int NEW_ROLE_THIRD_MONSTER = 1000;
	private const int NEW_ROLE_BOSS = 1100;
	private const int NEW_ROLE_COPY_RESULT = 1200;
	private const int NEW_ROLE_ENTRY_CITY = 1400;
	private const int NEW_ROLE_ENTRY_COPY = 1800;
	private const int NEW_ROLE_FINISH_COPY = 1900;
	/// <summary>
	/// Shared context for StoryTouched events; values set by one TouchStory call stay in it until
	/// they are overwritten.
	/// </summary>
	private TriggerEventContext m_storytouched_context = new TriggerEventContext();

    /// <summary>
    /// Tears the scene down. Listeners are removed first so no tick, touch or protocol handler runs
    /// while the scene is half released. Then all entities, pooled skill objects (AOE, bullets,
    /// effects, progress) and model pools are released, the main role is released, flags and group
    /// counts are reset, the scene root is destroyed and the trigger manager is dropped. Needs
    /// m_sceneVo and m_kSceneGO from a completed build.
    /// </summary>
    public virtual void destory()
    {
		// Scene 9996 carries the EffectSSTest component that InitGameObjectInScene adds to the
		// effect node, and it is cleared before anything else is torn down.
		if (m_sceneVo.protoid == 9996) {
			EffectSSTest effSS = effectTrans.gameObject.GetComponent<EffectSSTest> ();
			if (effSS != null) {
				effSS.Clear ();
			}
		}

        RemoveListener();

        EntityManager.Instance.ReleaseAll();
        Singleton<SkillObjCtrl<AOE>>.Instance.ReclaimAll();
        Singleton<SkillObjCtrl<Bullet>>.Instance.ReclaimAll();
        Singleton<SkillObjCtrl<SkillEffect>>.Instance.ReclaimAll();
		Singleton<SkillProgressCtrl>.Instance.ReclaimAll ();
        DefaultModelPools.ReleaseAll();
        // The main role gets its own Release(false) after the entity manager's ReleaseAll, and
        // m_role is then dropped so mainRole returns null.
        if (EntityMainRole.Instance != null) EntityMainRole.Instance.Release(false);
        m_role = null;
        m_isExactSync = true;

        m_isFinal = false;
        m_dicGroupEntityCount.Clear();
        DefaultModelPools.ReleaseAll();

        m_kSceneGO.Destroy();
        m_kSceneGO = null;

        m_triggerMgr = null;
        m_CounterDic.Clear();

        // After teardown the focus target points back at whatever EntityMainRole.Instance now is.
        focusTarget = EntityMainRole.Instance;
    }

    /**创建场景运行时数据**/
    public virtual void BuildSceneData(SceneVo sceneVo)
    {
        m_sceneVo = sceneVo;
        m_LifeTime = sceneVo.tmlimit;
        m_isVictorEffPlayed = false;
        m_theLastOne = null;

        Time.timeScale = 1;
        timeScaleRecoverTime = 0;

        focusTarget = EntityMainRole.Instance;
        m_specialFocusCount = 0;
        m_focusPos = Vector3.zero;
    }

    public virtual void InitCamera()
    {
        fbCamera.InitCamera();
    }

    public virtual void ChangeCamera(string cameraConf)
    {
        fbCamera.ChangeCameraData(cameraConf);
    }

    /***创建场景 Prefab*/
    public virtual void BuildSceneRes(GameObject kSceneGO, SceneVo sceneVo)
    {
        SingletonMonoBehaviour<UIMainLoading>.Instance.CloseLoading();

        string strSceneResID = string.Format("{0:D3}", m_sceneVo.prefabid);

        m_kSceneGO = kSceneGO;
        // Keeps the scene root alive across Unity scene loads, so it only goes away through
        // destory.
        GameObject.DontDestroyOnLoad(m_kSceneGO);

        // AddListener runs before InitGameObjectInScene, so the scene is already registered for
        // ticks and protocol packets when its first objects are created.
        AddListener();
        
        InitGameObjectInScene();

		sceneMusicName = "scene/" + DataEntry.soundModel.GetSoundName (m_sceneVo.soundId);

        // The scene prefab must contain "ground" and "wall" children, because SetTag reads
        // childCount on the transform it is given.
        SetTag(m_kSceneGO.transform.Find("ground"), "Ground");
        SetTag(m_kSceneGO.transform.Find("wall"), "Wall");

        // A rotation by angle θ about Y is the quaternion (0, sin(θ/2), 0, cos(θ/2)), and θ·π/360
        // is θ/2 in radians. For diffAngle 2.75 this gives about (0, 0.024, 0, 0.9997).
        m_quaY = (float)Math.Sin((diffAngle * Math.PI) / 360.0d);
        m_quaW = (float)Math.Cos((diffAngle * Math.PI) / 360.0d);
        rote = new Quaternion(0, m_quaY, 0, m_quaW);

        // For initAngle -240 the half angle is -120°, giving (0, -0.866, 0, -0.5), which is the
        // same turn as +120° about Y.
        m_initquaY = (float)Math.Sin((initAngle * Math.PI) / 360.0d);
        m_initquaW = (float)Math.Cos((initAngle * Math.PI) / 360.0d);
        initrote = new Quaternion(0, m_initquaY, 0, m_initquaW);

        // Fresh empty lists on every build, so groups queued in an earlier scene do not carry
        // over.
        m_toberemovedSpawner = new List<int>();

        m_tobespawnGroupIntervals = new List<float>();
        m_tobespawnGroupCounters = new List<float>();
        m_tobespawnGroupPoses = new List<Vector3>();
        m_tobespawnGroup = new List<List<SceneObjVo>>();

		NewRoleLog(sceneVo.protoid,0);
    }

    /// <summary>
    /// Tags the node and its direct children only; grandchildren keep their own tags. For example,
    /// with ground having children A and B, and A having child C, it tags ground, A and B but not
    /// C.
    /// </summary>
    private void SetTag(Transform kTran, string strTag)
    {
        int nCount = kTran.childCount;
        for (int nIdx = 0; nIdx < nCount; nIdx++) kTran.GetChild(nIdx).tag = strTag;
        kTran.tag = strTag;

    }

    /// <summary>
    /// Creates the trigger manager first, because AddObj reads m_triggerMgr for ObjAdd events and
    /// end markers. If the scene has no object config, it returns right after that, before the head
    /// info and effect-test setup. Otherwise it either spawns the configured objects itself or
    /// rebuilds them from cached server packets.
    /// </summary>
    virtual protected void InitGameObjectInScene()
    {
        m_triggerMgr = new TriggerMgr(this);
        m_triggerMgr.Init();

        Dictionary<int, SceneObjVo> sceneObjDic = DataEntry.sceneObjModel.GetSceneObjDic(m_sceneVo.protoid);
        if (sceneObjDic == null) return;
        // The local client spawns from config when sync is loose or when it is the judge; in the
        // judge case, each AddObj also reports the object to the server.
        if (!ExactSync || EntityMainRole.Instance.IsJudge)
        {
            foreach (KeyValuePair<int, SceneObjVo> kv in sceneObjDic)
            {
                SceneObjVo sceneObjVo = kv.Value;
                // Only entries flagged initadd 1 spawn here, with otype 54 excluded. initadd is
                // passed through so that AddMonster skips the boss effect for these.
                if (sceneObjVo.initadd == 1 && sceneObjVo.otype != 54)
                {
                    AddObj(sceneObjVo.otype, sceneObjVo.protoid, new Vector3(sceneObjVo.bornx, sceneObjVo.borny, sceneObjVo.bornz), sceneObjVo.force, sceneObjVo.order, sceneObjVo.group, sceneObjVo.intype, sceneObjVo.face, 0, sceneObjVo.buffids, sceneObjVo.initadd);
                }
            }

        }
        else
        {
            // A non-judge client under exact sync replays the last full object sync, then every
            // cached addobj packet held by SceneController. The cache is cleared afterwards so the
            // same packets are not applied again.
            Proto_S2C_Scene_Obj_sync pkg_s2c_new_sync = SceneController.Instance.m_objsync;
            if(pkg_s2c_new_sync!=null) On_S2C_Scene_Obj_sync(pkg_s2c_new_sync);

            List<Proto_S2C_Scene_Judge_addobj> list = SceneController.Instance.m_cacheList_pkg_S2C_Scene_Judge_addobj;
            for (int i = 0; i < list.Count; i++) On_S2C_Scene_Judge_addobj(list[i]);
            list.Clear();
        }

        MainView.Instance.teamHead.ShowHeadInfo(true);

		//如果是特效测试场景。添加特效测试脚本
		if(m_sceneVo.protoid == 9996){
			if(effectTrans.gameObject.GetComponent<EffectSSTest> () == null){
				effectTrans.gameObject.AddComponent<EffectSSTest> ();
			}
		}
    }

    #region AddEntity

    /// <summary>
    /// Creates a monster under the given gid, copies placement and group data, and parents it under
    /// monsterTrans. A monster counts as a boss only when its config says so and initAdd is 0, so
    /// bosses spawned during initial setup skip ShowBossEffect. ShowBossEffect runs before
    /// UpdateDataModel, which also receives the boss flag.
    /// </summary>
    public EntityBase AddMonster(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid=0, int initAdd=0)
    {
        MonsterVo monsterVo = DataEntry.monsterModel.GetMonsterVo(protoid);
        EntityMonster entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_MONSTER, gid) as EntityMonster;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.Intype = intype;
        entity.camp = forceId;
        bool isBoss = monsterVo.isBoss() && initAdd == 0;
        if (isBoss) ShowBossEffect(entity);

        entity.UpdateDataModel(monsterVo, isBoss);

        entity.parent = monsterTrans;
        return entity;

    }

    //Boss出场特效
    protected virtual void ShowBossEffect(EntityMonster monster)
    {

    }

    private void SetNpcTrigger(EntityBase entity)
    {
        GameObject go = entity.gameObject;
        int entityType = entity.entityType;
        if (entityType == GameMacro.ENTITY_TYPE_NPC)
        {
        }
    }

    /// <summary>
    /// NPCs go under NPCTrans, which reuses or creates the "npc" node.
    /// </summary>
    protected EntityBase AddNPC(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype,int gid = 0)
    {
        NpcVo npcVo = DataEntry.npcModel.GetNpcVo(protoid);
        EntityNPC entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_NPC, gid) as EntityNPC;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.UpdateDataModel(npcVo);
        entity.parent = NPCTrans;
        SetNpcTrigger(entity);
        return entity;
    }

    /// <summary>
    /// Collectables, doors, area triggers, signs, navis, breakables, mines and authority objects
    /// are all parented under doorTrans.
    /// </summary>
    private EntityBase AddCollect(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid=0)
    {
        EntityCollect entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_COLLECT, gid) as EntityCollect;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        CollectVo collectVo = DataEntry.collectModel.GetCollectVo(protoid);
        entity.UpdateDataModel(collectVo);
        entity.parent = doorTrans;
        return entity;
    }

    private EntityBase AddDoor(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid=0)
    {
        DoorVo doorVo = DataEntry.doorModel.GetDoorVo(protoid);
        EntityDoor entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_DOOR, gid) as EntityDoor;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.UpdateDataModel(doorVo);
        entity.parent = doorTrans;
        return entity;
    }

    /// <summary>
    /// TriggerType is copied from the config before UpdateDataModel, and AddObj then applies the
    /// entity's Scale.
    /// </summary>
    private EntityBase AddAreaTrigger(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid=0)
    {
        AreaTriggerVo areaTriggerVo = DataEntry.areaTriggerModel.GetAreaTrigger(protoid);
        EntityAreaTrigger entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_AREA_TRIGGER, gid) as EntityAreaTrigger;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.TriggerType = areaTriggerVo.type;
        entity.UpdateDataModel(areaTriggerVo);
        entity.parent = doorTrans;
        return entity;
    }

    /// <summary>
    /// Parented under blockTrans; AddObj applies the block's Scale after this returns.
    /// </summary>
    private EntityBase AddBlock(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid=0)
    {
        BlockVo blockVo = DataEntry.blockModel.GetBlockVo(protoid);
        EntityBlock entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_BLOCK, gid) as EntityBlock;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.UpdateDataModel(blockVo);
        entity.parent = blockTrans;
        return entity;
    }

    private EntityBase AddSign(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid=0)
    {
        EntitySign entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_SIGN, gid) as EntitySign;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        SignVo signVo = DataEntry.signModel.GetSignVo(protoid);
        entity.UpdateDataModel(signVo);
        entity.parent = doorTrans;
        return entity;
    }

    /// <summary>
    /// Reads no config, so protoid has no effect on a navi.
    /// </summary>
    private EntityBase AddNavi(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid=0)
    {
        EntityNavi entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_NAVI, gid) as EntityNavi;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.UpdateDataModel();
        entity.parent = doorTrans;
        return entity;
    }

    private EntityBase AddCanBreak(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityCanBreak entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_CANBREAK, gid) as EntityCanBreak;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        CanBreakVo canBreakVo = DataEntry.canBreakModel.GetCanBreakVo(protoid);
        entity.UpdateDataModel(canBreakVo);
        entity.parent = doorTrans;
        return entity;
    }

    private EntityBase AddMine(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityMine entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_MINE, gid) as EntityMine;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        MineVo mineVo = DataEntry.mineModel.GetMineVo(protoid);
        entity.UpdateDataModel(mineVo);
        entity.parent = doorTrans;
        return entity;

    }

    private EntityBase AddAuthority(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityAuthority entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_AUTHORITY, gid) as EntityAuthority;
        entity.Index = index;
        entity.Group = groupId;
        entity.BornPos = pos;
        entity.camp = forceId;
        AuthorityVo authorityVo = DataEntry.authorityModel.GetAuthorityVo(protoid);
        entity.UpdateDataModel(authorityVo);
        entity.parent = doorTrans;
        return entity;
    }

    /// <summary>
    /// Initialised straight from the tower config (prefab id, range, read time), and its model is
    /// loaded from the prefab id. No parent transform is set here.
    /// </summary>
    private EntityBase AddFlagTower(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityFlagTower entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_FLAG_TOWER, gid) as EntityFlagTower;
        FlagTowerVo flagTowerVo = DataEntry.flagTowerModel.GetConfig(protoid);
        entity.Init(protoid, flagTowerVo.prefabid, flagTowerVo.range, flagTowerVo.readtime);
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.CreateDefaultModel();
        entity.LoadRes(null, URLConst.GetModel(entity.prefabId.ToString()));
        return entity;
    }

    /// <summary>
    /// Skill summons, explosives, constant traps, pickable buffs and camera triggers are all built
    /// the same way from their config lookup, and none of them is given a parent here.
    /// </summary>
    private EntityBase AddSkillSummon(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntitySkillSummon entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_SKILL_SUMMON, gid) as EntitySkillSummon;
        SkillSummonVo skillSummonVo = DataEntry.skillSummonModel.GetSkillSummonVo(protoid);
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.UpdateDataModel(skillSummonVo);
        return entity;
    }

    private EntityBase AddExplosive(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityExplosive entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_EXPLOSIVE, gid) as EntityExplosive;
        ExplosiveVo explosiveVo = DataEntry.explosiveModel.GetExplosiveVoByProtoId(protoid);
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.UpdateDataModel(explosiveVo);
        return entity;
    }

    private EntityBase AddConstantTrap(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityConstantTrap entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_CONSTANT_TRAP, gid) as EntityConstantTrap;
        ConstantTrapVo vo = DataEntry.constantTrapModel.GetVoByProtoId(protoid);
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.UpdateDataModel(vo);
        return entity;
    }

    private EntityBase AddPickableBuff(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityPickableBuff entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_PICKABLE_BUFF, gid) as EntityPickableBuff;
        PickableBuffVo vo = DataEntry.pickableBuffModel.GetPickableBuffVoByProtoId(protoid);
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.UpdateDataModel(vo);
        return entity;
    }

    private EntityBase AddCameraTrigger(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityCameraTrigger entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_CAMERA_TRIGGER, gid) as EntityCameraTrigger;
        CameraTriggerVo vo = DataEntry.cameraTriggerModel.GetVoByProtoId(protoid);
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.UpdateDataModel(vo);
        return entity;
    }

    /// <summary>
    /// Robot players only get a default model; protoid is not read.
    /// </summary>
    private EntityBase AddRobotPlayer5v5(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        EntityRobotPlayer5V5 entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_ROBOT_PLAYER_5V5, gid) as EntityRobotPlayer5V5;
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.CreateDefaultModel();
        return entity;
    }
    /// <summary>
    /// Uses the scene model's TargetRoleId as the entity id instead of gid. A TargetRoleId of -1
    /// yields null, so AddObj then skips all of its bookkeeping.
    /// </summary>
    private EntityBase AddRobotPlayer(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        if (DataEntry.sceneModel.TargetRoleId == -1)
            return null;

        EntityRobotPlayer entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_ROBOT_PLAYER, DataEntry.sceneModel.TargetRoleId) as EntityRobotPlayer;
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.CreateDefaultModel();
        return entity;
    }
    //加载运输者
    private EntityBase AddCarrier(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid)
    {
        // UpdateDataModel takes the proto id directly rather than a looked-up config.
        EntityCarrier entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_CARRIER, gid) as EntityCarrier;
        entity.BornPos = pos;
        entity.camp = forceId;
        entity.Index = index;
        entity.Group = groupId;
        entity.UpdateDataModel(protoid); 
        entity.parent = monsterTrans;
        return entity;
    }
    //加载5v5运输塔传送点
    protected virtual void Add5v5CarrierTower(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid, out EntityBase entity)
    {
        // The created entity is returned through the out parameter, which AddObj passes as its
        // local result variable; each field is set through a cast to the tower type.
        entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_5V5_CARRIER_TOWER, gid) as Entity5v5CarrierTower;
        (entity as Entity5v5CarrierTower).BornPos = pos;
        (entity as Entity5v5CarrierTower).camp = forceId;
        (entity as Entity5v5CarrierTower).Index = index;
        (entity as Entity5v5CarrierTower).Group = groupId;
        (entity as Entity5v5CarrierTower).UpdateDataModel(protoid);
        (entity as Entity5v5CarrierTower).parent = monsterTrans;
    }

    //加载5v5哨塔
    protected virtual void Add5v5GuardTower(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid, out EntityBase entity)
    {
        entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_5V5_GUARD_TOWER, gid) as Entity5v5GuardTower;
        (entity as Entity5v5GuardTower).BornPos = pos;
        (entity as Entity5v5GuardTower).camp = forceId;
        (entity as Entity5v5GuardTower).Index = index;
        (entity as Entity5v5GuardTower).Group = groupId;
        (entity as Entity5v5GuardTower).UpdateDataModel(protoid);
        (entity as Entity5v5GuardTower).parent = monsterTrans;
    }

    //召唤物AI参数
    public void DoSummon(EntityBase master, int objtype, int protoId, Vector3 pos, Vector3 dir, float lifeTime, float AttrRate)
    {
        // Vector3.Angle is unsigned (0 to 180), so directions with negative x are mirrored to 360
        // minus the angle, giving a full 0 to 360 heading about Y. For example, dir (-1, 0, 0)
        // gives 90, which is mirrored to 270.
        float angle = Vector3.Angle(dir, Vector3.forward);
        if (dir.x < 0)
            angle = 360 - angle;
        // Summons get index and group -1 and inherit the master's camp and intype, so AddObj
        // counts them under group -1.
        EntityBase entity = AddObj(objtype, protoId, pos, master.camp, -1, -1, master.Intype, angle);
        if (entity != null)
        {
            // Attributes are scaled from the master by AttrRate. The AI memory records the master
            // when one exists, and a lifetime is set only when it is positive.
            entity.InheritAttribute(master, AttrRate);
            AIMemory memory = entity.GetAIMemory();
            if (memory != null)
                memory.master = master;
            if (lifeTime > 0)
                entity.lifetime = lifeTime;
        }
    }

    /// <summary>
    /// Routes a monster through AddObj with initAdd 0, so a boss spawned this way shows its effect.
    /// </summary>
    public void AddMonsterCallBack(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, float face = 0, int gid=0, string buffids = "")
    {
        AddObj(GameMacro.ENTITY_TYPE_MONSTER, protoid, pos, forceId, index, groupId, intype, face, gid, buffids);
    }

    
    /// <summary>
    /// The single entry point for spawning any scene object. The switch picks a typed creator by
    /// otype; an unknown otype, or a creator that returns null, gives null and skips all
    /// bookkeeping. For a created entity, it counts it in its group, places and rotates it, raises
    /// ObjAdd with order set to index, and marks end entities. It then attaches buffs and, on the
    /// judge under exact sync, reports the add to the server.
    /// </summary>
    public EntityBase AddObj(int otype, int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, float face = 0, int gid = 0, string buffids = "", int initAdd = 0)
    {
        EntityBase entity = null;

        switch (otype)
        {
            case GameMacro.ENTITY_TYPE_MONSTER:
                entity = AddMonster(protoid, pos, forceId, index, groupId, intype, gid, initAdd);
                break;
            case GameMacro.ENTITY_TYPE_NPC:
                entity = AddNPC(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_COLLECT:
                entity = AddCollect(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_DOOR:
                entity = AddDoor(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_BLOCK:
                entity = AddBlock(protoid, pos, forceId, index, groupId, intype, gid);
                // Blocks and area triggers take their size from the entity's Scale once it has
                // been created.
                entity.transform.localScale = (entity as EntityBlock).Scale;
                break;
            case GameMacro.ENTITY_TYPE_AREA_TRIGGER:
                entity = AddAreaTrigger(protoid, pos, forceId, index, groupId, intype, gid);
                entity.transform.localScale = (entity as EntityAreaTrigger).Scale;
                break;
            case GameMacro.ENTITY_TYPE_SIGN:
                entity = AddSign(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_NAVI:
                entity = AddNavi(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_MINE:
                entity = AddMine(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_CANBREAK:
                entity = AddCanBreak(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_AUTHORITY:
                entity = AddAuthority(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_FLAG_TOWER:
                entity = AddFlagTower(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_SKILL_SUMMON:
                entity = AddSkillSummon(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_EXPLOSIVE:
                entity = AddExplosive(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_CONSTANT_TRAP:
                entity = AddConstantTrap(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_PICKABLE_BUFF:
                entity = AddPickableBuff(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_CAMERA_TRIGGER:
                entity = AddCameraTrigger(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_ROBOT_PLAYER:
                entity = AddRobotPlayer(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_CARRIER:
                entity = AddCarrier(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_ROBOT_PLAYER_5V5:
                entity = AddRobotPlayer5v5(protoid, pos, forceId, index, groupId, intype, gid);
                break;
            case GameMacro.ENTITY_TYPE_5V5_CARRIER_TOWER:
                Add5v5CarrierTower(protoid, pos, forceId, index, groupId, intype, gid, out entity);
                break;
            case GameMacro.ENTITY_TYPE_5V5_GUARD_TOWER:
                Add5v5GuardTower(protoid, pos, forceId, index, groupId, intype, gid, out entity);
                break;
        }
        if (entity != null)
        {
            //纪录组内怪物数量
            int count = UtilsExtends.GetValue(m_dicGroupEntityCount, groupId);
            m_dicGroupEntityCount[groupId] = count + 1;

            // camp and BornPos are set again here, along with the transform, so every entity type
            // ends up with the same placement regardless of what its creator did.
            entity.camp = forceId;
            entity.Scene = this;
            entity.transform.position = pos;
            // face is applied as a rotation in degrees about Y.
            entity.transform.rotation = Quaternion.Euler(new Vector3(0, face, 0));

            entity.BornPos = pos;
            entity.face = face;
            entity.InitNavPos();
            entity.InitSkillTick();
			// The shared context carries only the order, and it is set just before HandleEvent
			// forwards it to the trigger manager.
			m_objaddEventContext.SetParam ("order", index);
			HandleEvent(TriggerEvent.ObjAdd, m_objaddEventContext);

            // An entity is flagged as an end one when its index equals the trigger manager's end
            // order or its group equals the end group.
            if (m_triggerMgr.theEndOrder == index || m_triggerMgr.theEndGroup == groupId)
                entity.m_isTheEndOne = true;
            
            // Buff ids are parsed by BTTool.StrToList. An empty or "0" string adds no buffs, and
            // any id that CreateBuff cannot build is skipped.
            if ( !StringUtils.IsEmptyOrNull(buffids) && buffids != "0")
            {
                object[] buffIds = BTTool.Instance.StrToList(buffids);
                foreach (int buffId in buffIds)
                {
                    var buff = Buff.BuffMgr.Instance.CreateBuff(buffId, entity);
                    if (buff != null) Buff.BuffMgr.Instance.AddBuff(entity, buff);
                }
            }

            // Only the judge under exact sync reports adds, so objects rebuilt from server packets
            // on other clients are not sent back. Robot 5v5 players in scene type 54 are not
            // reported.
            if (EntityMainRole.Instance.IsJudge && ExactSync)
            {
                if ( 54 == SceneType && GameMacro.ENTITY_TYPE_ROBOT_PLAYER_5V5 == otype)
                {
                   
                }
                else
                {
                    // The packet carries the entity's gid, which On_S2C_Scene_Judge_addobj passes
                    // back into AddObj so the object is created under the same id. Buff ids are
                    // not included.
                    Proto_C2S_Scene_Judge_addobj pkg_s2c_add = new Proto_C2S_Scene_Judge_addobj();
                    pkg_s2c_add.gid = entity.gid;
                    pkg_s2c_add.otype = otype;
                    pkg_s2c_add.protoid = protoid;
                    pkg_s2c_add.posx = pos.x;
                    pkg_s2c_add.posy = pos.y;
                    pkg_s2c_add.posz = pos.z;
                    pkg_s2c_add.index = index;
                    pkg_s2c_add.forceId = forceId;
                    pkg_s2c_add.groupId = groupId;
                    pkg_s2c_add.intype = intype;
                    pkg_s2c_add.face = face;
                    NetSocketManager.Instance.SendMessage(pkg_s2c_add);
                }

            }
        }

        return entity;
    }

    /// <summary>
    /// Lowers the dead entity's group count and raises GroupDead at the entity's position once the
    /// count reaches zero or below. For example, a group with two live entities goes from 2 to 1 to
    /// 0 and fires on the second death. An index with no entity changes nothing.
    /// </summary>
    public void RecordObjDead(int index)
    {
        EntityBase obj = EntityManager.Instance.GetEntityByIndex(index);
        if (obj != null)
        {
            int count = UtilsExtends.GetValue(m_dicGroupEntityCount, obj.Group);
            count--;
            m_dicGroupEntityCount[obj.Group] = count;
            if (count <= 0) OnGroupDead(obj.Group, obj.position);
        }
    }

    /// <summary>
    /// Removes an object by index. With onDieEnd false, it first records the death and, on the
    /// judge under exact sync, tells the server; with onDieEnd true, both steps are skipped, so a
    /// later call with true does not count the same death twice. With release false, the entity
    /// stays alive and only the bookkeeping runs.
    /// </summary>
    public void RemoveObj(int index, bool release = true, bool onDieEnd = false)
    {
        if (!onDieEnd)
        {
            // Counting comes before release because RecordObjDead has to find the entity by its
            // index.
            RecordObjDead(index);

            if (EntityMainRole.Instance.IsJudge && ExactSync)
            {
                Proto_C2S_Scene_Judge_removeobj pkg_s2c_remove = new Proto_C2S_Scene_Judge_removeobj();
                pkg_s2c_remove.index = index;
                NetSocketManager.Instance.SendMessage(pkg_s2c_remove);
            }
        }
        if (release)
        {
            EntityBase obj = EntityManager.Instance.GetEntityByIndex(index);
            if (obj != null) obj.Release();
        }
    }

    /// <summary>
    /// Applies RemoveObj to every entity the manager lists for the group; a null list does nothing.
    /// </summary>
    public void RemoveObjByGroup(int group, bool release = true, bool onDieEnd = false)
    {
        List<EntityBase> entities = EntityManager.Instance.GetEntityByGroup(group);
        if (entities != null)
        {
            foreach (EntityBase entity in entities)
            {
                RemoveObj(entity.Index, release, onDieEnd);
            }
        }
    }

    /// <summary>
    /// Spawns the scene config entry keyed by index at its configured position, with initAdd 0 so a
    /// boss gets its effect. A missing scene config or key does nothing.
    /// </summary>
    public void AddObjByIndex(int index)
    {
        Dictionary<int, SceneObjVo> sceneObjDic = DataEntry.sceneObjModel.GetSceneObjDic(m_sceneVo.protoid);
        if (sceneObjDic == null)
            return;
        SceneObjVo sceneObjVo = sceneObjDic.GetValue(index);
        if (sceneObjVo != null)
        {
            AddObj(sceneObjVo.otype, sceneObjVo.protoid, new Vector3(sceneObjVo.bornx, sceneObjVo.borny, sceneObjVo.bornz), sceneObjVo.force, sceneObjVo.order, sceneObjVo.group, sceneObjVo.intype, sceneObjVo.face, 0, sceneObjVo.buffids);
        }
    }

    /// <summary>
    /// Spawns every configured member of the group at the single given position rather than each
    /// member's own born position. Unlike the overload below, it sends no new-hand step.
    /// </summary>
    public void AddObjByGroup(int group, Vector3 pos)
    {
        Dictionary<int, SceneObjVo> sceneObjDic = DataEntry.sceneObjModel.GetSceneObjDic(m_sceneVo.protoid);
        if (sceneObjDic == null)
        {
            return;
        }
        foreach (KeyValuePair<int, SceneObjVo> kv in sceneObjDic)
        {
            SceneObjVo sceneObjVo = kv.Value;
            if (sceneObjVo.group == group)
            {
                AddObj(sceneObjVo.otype, sceneObjVo.protoid, pos, sceneObjVo.force, sceneObjVo.order, sceneObjVo.group, sceneObjVo.intype, sceneObjVo.face, 0, sceneObjVo.buffids);
            }

        }
    }

    /// <summary>
    /// Spawns every configured member of the group at its own born position, then reports the group
    /// to NewRoleLog.
    /// </summary>
    public void AddObjByGroup(int group)
    {
        Dictionary<int, SceneObjVo> sceneObjDic = DataEntry.sceneObjModel.GetSceneObjDic(m_sceneVo.protoid);
        if (sceneObjDic == null)
        {
            return;
        }
        foreach (KeyValuePair<int, SceneObjVo> kv in sceneObjDic)
        {
            SceneObjVo sceneObjVo = kv.Value;
            if (sceneObjVo.group == group)
            {
                AddObj(sceneObjVo.otype, sceneObjVo.protoid, new Vector3(sceneObjVo.bornx, sceneObjVo.borny, sceneObjVo.bornz), sceneObjVo.force, sceneObjVo.order, sceneObjVo.group, sceneObjVo.intype, sceneObjVo.face, 0, sceneObjVo.buffids);
            }
        }

		NewRoleLog (m_sceneVo.protoid,group);
    }

    #endregion

    /// <summary>
    /// Builds a fresh context on each call, carrying the group and position, and raises GroupDead
    /// through the trigger manager.
    /// </summary>
    public void OnGroupDead(int groupId, Vector3 pos)
    {
        TriggerEventContext context = new TriggerEventContext();
        context.SetParam("group", groupId);
        context.SetParam("pos", pos);
        HandleEvent(TriggerEvent.GroupDead, context);
    }

    /// <summary>
    /// Registers the scene for touch callbacks, the tick manager, the Lua find-NPC and
    /// find-position events, and the scene protocol ids; RemoveListener must drop the same set. The
    /// trigger sync handler reads m_triggerMgr when a packet arrives, so a trigger manager must
    /// exist by then.
    /// </summary>
    protected virtual void AddListener()
    {
        Singleton<TouchManager>.Instance.leftTouchCallBack += TouchHandle;
        Singleton<TouchManager>.Instance.rightTouchCallBack += TouchHandle;
        Singleton<TickManager>.Instance.AddTick(this);

        GameDispatcher.AddEventListener<object>(CSharpGameEvent.L2C_FIND_NPC, On_L2C_FIND_NPC);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.L2C_FIND_POSITION, On_L2C_FIND_POSITION);

        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Human_viewin, On_S2C_Scene_Human_viewin);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_View_out, On_S2C_Scene_View_out);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Player_move, On_S2C_Scene_Player_move);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Player_move_stop, On_S2C_Scene_Player_move_stop);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Player_special_move, On_S2C_Scene_Player_special_move);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Update_avatar, On_Scene_Update_avatar);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Player_buff_on, On_S2C_Scene_Player_buff_on);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Player_buff_off, On_S2C_Scene_Player_buff_off);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Ai_move, On_S2C_Scene_Ai_move);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Ai_move_stop, On_S2C_Scene_Ai_move_stop);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Judge_addobj, On_S2C_Scene_Judge_addobj);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Judge_removeobj, On_S2C_Scene_Judge_removeobj);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Obj_sync, On_S2C_Scene_Obj_sync);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Scene_Trigger_sync, proto => m_triggerMgr.SyncIn(proto as Proto_S2C_Scene_Trigger_sync));
    }

    /// <summary>
    /// Swaps a player's avatar. The position is saved before ChangeAvatar and set again after the
    /// re-parent under bornTrans, so the player stays where it was. When the packet is about the
    /// local role, the role model fields are updated as well and Lua is notified.
    /// </summary>
    void On_Scene_Update_avatar(ProtoBase proto)
    {
        Proto_S2C_Scene_Update_avatar pkg = proto as Proto_S2C_Scene_Update_avatar;
        int roleId = pkg.roleId;
        EntityPlayer entity = EntityManager.Instance.GetEntity(roleId) as EntityPlayer;
        if (entity != null)
        {
            Vector3 srcPos = new Vector3(entity.position.x, entity.position.y, entity.position.z);

            entity.ChangeAvatar(pkg.avatar);
            entity.transform.SetParentExt(bornTrans, false);

            entity.Scene = this;
            entity.SetPosition(srcPos.x, srcPos.y, srcPos.z);

            //若是该role为该机器玩家，则需要更新
            RoleModel roleModel = DataEntry.roleModel;
            if (pkg.roleId == roleModel.RoleId)
            {
                roleModel.Avatar = pkg.avatar;
                roleModel.BodyPrefabId = pkg.avatar.body;
                roleModel.HeadPrefabId = pkg.avatar.head;
                roleModel.WingPrefabId = pkg.avatar.wing;
                roleModel.GunPrefabId = pkg.avatar.gun;
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_UPDATE_AVATOR, null, null, null);
            }
        }
    }
    /// <summary>
    /// Mirror of AddListener, called first in destory.
    /// </summary>
    protected virtual void RemoveListener()
    {
        Singleton<TouchManager>.Instance.leftTouchCallBack -= TouchHandle;
        Singleton<TouchManager>.Instance.rightTouchCallBack -= TouchHandle;
        Singleton<TickManager>.Instance.RemoveTick(this);

        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.L2C_FIND_NPC, On_L2C_FIND_NPC);
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.L2C_FIND_POSITION, On_L2C_FIND_POSITION);

        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Human_viewin);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Sync_city);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_View_out);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Player_move);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Player_move_stop);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Player_special_move);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Update_avatar);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Player_buff_on);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Player_buff_off);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Ai_move);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Ai_move_stop);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Judge_addobj);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Judge_removeobj);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Obj_sync);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Scene_Trigger_sync);
    }

    /// <summary>
    /// Creates or refreshes players coming into view, walking the list from last to first and
    /// skipping the local role. A player with no entity yet is created; if the local client is the
    /// judge, it then sends that player the trigger state and object view through
    /// m_triggerMgr.SyncOut and SyncOutObjViewin. Existing players only get the new data and
    /// position.
    /// </summary>
    void On_S2C_Scene_Human_viewin(ProtoBase proto)
    {
        Proto_S2C_Scene_Human_viewin pkg_s2c = proto as Proto_S2C_Scene_Human_viewin;
        List<Proto_p_human_obj_view_info> list = pkg_s2c.humanObjView;
        for (int i = list.Count - 1; i >= 0; i--)
        {
            Proto_p_human_obj_view_info humanObj = list[i];
            if(humanObj.roleId==DataEntry.roleModel.RoleId)
            {
                continue;
            }
            int roleId = humanObj.roleId;
            EntityPlayer entity = EntityManager.Instance.GetEntity(roleId) as EntityPlayer;
            if (entity == null)
            {
                entity = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_PLAYER, roleId) as EntityPlayer;
                entity.Scene = this;
                if (EntityMainRole.Instance.IsJudge)
                {
                    m_triggerMgr.SyncOut(humanObj.roleId);
                    SyncOutObjViewin(humanObj.roleId);
                }

            }
            entity.BornPos = new Vector3(humanObj.posX, humanObj.posY, humanObj.posZ);
            entity.UpdateDataModel(humanObj);
            entity.parent = PlayerTrans;
            entity.SetPosition(humanObj.posX, humanObj.posY, humanObj.posZ);
        }
    }

    //子类有需要时重写
    protected virtual void SyncOutObjViewin(int roleId)
    { 
        
    }

    /// <summary>
    /// Releases the player entity that left the view; unknown ids are ignored.
    /// </summary>
    void On_S2C_Scene_View_out(ProtoBase proto)
    {
        Proto_S2C_Scene_View_out pkg_s2c = proto as Proto_S2C_Scene_View_out;
        int roleId = pkg_s2c.roleId;
        EntityPlayer entity = EntityManager.Instance.GetEntity(roleId) as EntityPlayer;
        if (entity != null) entity.Release();
    }

    /// <summary>
    /// Remote player movement. Packets about the local role are ignored here, as in the stop and
    /// special-move handlers, unknown ids do nothing, and the tick is passed on to the entity.
    /// </summary>
    protected void On_S2C_Scene_Player_move(ProtoBase proto)
    {
        Proto_S2C_Scene_Player_move pkg_s2c = proto as Proto_S2C_Scene_Player_move;
        if (pkg_s2c.roleId == DataEntry.roleModel.RoleId) return;
        EntityPlayer entity = EntityManager.Instance.GetEntity(pkg_s2c.roleId) as EntityPlayer;
        if (entity != null)
        {
            entity.SyncMoveDirection(pkg_s2c.moveDircX, pkg_s2c.moveDircZ, pkg_s2c.posX, pkg_s2c.posY, pkg_s2c.posZ, pkg_s2c.tick);
        }
    }

    protected void On_S2C_Scene_Player_special_move(ProtoBase proto)
    {
        Proto_S2C_Scene_Player_special_move pkg_s2c = proto as Proto_S2C_Scene_Player_special_move;
        if (pkg_s2c.roleId == DataEntry.roleModel.RoleId) return;
        EntityPlayer entity = EntityManager.Instance.GetEntity(pkg_s2c.roleId) as EntityPlayer;
        if (entity != null)
        {
            entity.SyncSpecialMove(pkg_s2c.mtype, pkg_s2c.posX, pkg_s2c.posY, pkg_s2c.posZ);
        }
    }

    /// <summary>
    /// Buff packets go straight to BuffMgr with the caster, victim, buff id, time and parameter
    /// string.
    /// </summary>
    protected void On_S2C_Scene_Player_buff_on(ProtoBase proto)
    {
        Proto_S2C_Scene_Player_buff_on pkg_s2c = proto as Proto_S2C_Scene_Player_buff_on;
        Buff.BuffMgr.Instance.SyncBuffOn(pkg_s2c.casterId, pkg_s2c.victimId, pkg_s2c.buffId, pkg_s2c.t, pkg_s2c.paramStr);
    }

    protected void On_S2C_Scene_Player_buff_off(ProtoBase proto)
    {
        Proto_S2C_Scene_Player_buff_off pkg_s2c = proto as Proto_S2C_Scene_Player_buff_off;
        Buff.BuffMgr.Instance.SyncBuffOff(pkg_s2c.roleId, pkg_s2c.buffId);
    }

    /// <summary>
    /// Moves a non-player object along a synced path from the sent start to the destination;
    /// unknown object ids are ignored.
    /// </summary>
    protected void On_S2C_Scene_Ai_move(ProtoBase proto)
    {
        Proto_S2C_Scene_Ai_move pkg_s2c = proto as Proto_S2C_Scene_Ai_move;
        EntityBase obj = EntityManager.Instance.GetEntity(pkg_s2c.objId);
        if (null == obj) return;

        Vector3 dest = Vector3.zero;
        dest.Set(pkg_s2c.toposX, pkg_s2c.toposY, pkg_s2c.toposZ);

        Vector3 from = Vector3.zero;
        from.Set(pkg_s2c.fromposX, pkg_s2c.fromposY, pkg_s2c.fromposZ);

        obj.SyncMoveTo(from, dest, pkg_s2c.tick);
    }

    protected void On_S2C_Scene_Ai_move_stop(ProtoBase proto)
    {
        Proto_S2C_Scene_Ai_move_stop pkg_s2c = proto as Proto_S2C_Scene_Ai_move_stop;

        EntityBase obj = EntityManager.Instance.GetEntity(pkg_s2c.objId);
        if (null == obj) return;

        Vector3 from = Vector3.zero;
        from.Set(pkg_s2c.fromposX, pkg_s2c.fromposY, pkg_s2c.fromposZ);
        
        obj.SyncMoveStop(from, pkg_s2c.tick);
    }

    /// <summary>
    /// Counterpart of the judge's addobj report. Packets with protoid 0 or gid 0 are dropped; the
    /// rest spawn through AddObj under the sent gid, without buffs. InitGameObjectInScene also
    /// replays the cached packets through this method.
    /// </summary>
    protected void On_S2C_Scene_Judge_addobj(ProtoBase proto)
    {
        Proto_S2C_Scene_Judge_addobj pkg_s2c = proto as Proto_S2C_Scene_Judge_addobj;
        if (pkg_s2c.protoid == 0 || pkg_s2c.gid == 0) return;
        UnityEngine.Vector3 tmp;
        tmp = UnityEngine.Vector3.zero;
        tmp.Set(pkg_s2c.posx, pkg_s2c.posy, pkg_s2c.posz);
        AddObj(pkg_s2c.otype, pkg_s2c.protoid, tmp, pkg_s2c.forceId, pkg_s2c.index, pkg_s2c.groupId, pkg_s2c.intype, pkg_s2c.face, pkg_s2c.gid);
    }

    /// <summary>
    /// Creates every object in a full sync packet that has no entity with its gid yet, so repeated
    /// syncs do not duplicate objects. Each one gets intype 0, no buffs and the sent current HP.
    /// Entries with protoid 0 are logged as errors and skipped.
    /// </summary>
    protected void On_S2C_Scene_Obj_sync(ProtoBase proto)
    {
        Proto_S2C_Scene_Obj_sync pkg_s2c = proto as Proto_S2C_Scene_Obj_sync;
        foreach (Proto_p_obj_viewin info in pkg_s2c.objs)
        {
            if (EntityManager.Instance.GetEntity(info.gid) == null)
            {
                if (info.protoid != 0)
                {
                    EntityBase target = AddObj(info.otype, info.protoid, new Vector3(info.posX, info.posY, info.posZ), info.forceId, info.index, info.group, 0, info.face, info.gid, "");
                    if (target != null) target.SetAttibute(AttributeType.HP, info.curhp);
                }
                else
                {
                    UnityEngine.Debug.LogError(string.Format("非仲裁机同步Entity报错：类型{0}，Id{1}", info.otype, info.protoid));
                }
            }
        }
    }

    /// <summary>
    /// Removes by index with the default arguments, which counts the death and releases the entity.
    /// </summary>
    protected void On_S2C_Scene_Judge_removeobj(ProtoBase proto)
    {
        Proto_S2C_Scene_Judge_removeobj pkg_s2c = proto as Proto_S2C_Scene_Judge_removeobj;
        RemoveObj(pkg_s2c.index);
    }

    protected void On_S2C_Scene_Player_move_stop(ProtoBase proto)
    {
        Proto_S2C_Scene_Player_move_stop pkg_s2c = proto as Proto_S2C_Scene_Player_move_stop;
        if (pkg_s2c.roleId == DataEntry.roleModel.RoleId) return;
        EntityPlayer entity = EntityManager.Instance.GetEntity(pkg_s2c.roleId) as EntityPlayer;
        if (entity != null) entity.SyncMoveStop(pkg_s2c.posX, pkg_s2c.posY, pkg_s2c.posZ, pkg_s2c.tick);
    }

    /// <summary>
    /// Creates the local main role under the account's role id at the entry position from the role
    /// model, parents it under bornTrans, and stores it as m_role. Auto-fight comes from the
    /// account settings: shut type 0 with shot type 0 disables it, shot type 1 gives auto fire, and
    /// shut type 1 gives full auto; any other value leaves the role's default. The role object is
    /// activated last.
    /// </summary>
    protected void AddRole()
    {
        EntityMainRole role = EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_MAIN_PLAYER, DataEntry.roleModel.RoleId) as EntityMainRole;
        role.BornPos = new Vector3(DataEntry.roleModel.EnterPosX, DataEntry.roleModel.EnterPosY, DataEntry.roleModel.EnterPosZ);
        role.UpdateDataModel();
        role.transform.SetParentExt(bornTrans, false);
        role.Scene = this;
        role.SetPosition(DataEntry.roleModel.EnterPosX, DataEntry.roleModel.EnterPosY, DataEntry.roleModel.EnterPosZ);

        m_role = role;

        if (AccountConfig.GetInstance().GetShutType() == 0)
        {
            //手动或手动射击
            if (AccountConfig.GetInstance().GetShotType() == 0)
            {
                m_role.AutoFight = RoleConst.AUTO_FIGHT_STATE.DISABLE;
            }
            else if (AccountConfig.GetInstance().GetShotType() == 1)
            {
                m_role.AutoFight = RoleConst.AUTO_FIGHT_STATE.AUTO_FIRE;
            }
        }
        else if (AccountConfig.GetInstance().GetShutType() == 1)
        {
            //全自动战斗
            m_role.AutoFight = RoleConst.AUTO_FIGHT_STATE.AUTO_FULL;
        }

		SoundVo soundVo = DataEntry.soundModel.GetSoundVo (m_sceneVo.soundId);
		// Scene music plays on the role's object and loops when the sound config's cycle is 1; the
		// scene's soundId needs a config entry.
		SoundManager.Instance.PlayMusicByGameObject (soundVo.soundName, role.gameObject, soundVo.cycle==1, soundVo.volume, soundVo.pitch);
        Singleton<MoveController>.Instance.Run(true);

        // In city scenes the role also sends and resets its skill record.
        if (SCENE_TYPE.IsCityScene(m_sceneVo.stype)) role.SendAndResetSkillRecord();

        role.gameObject.SetActiveExt(true);
    }

    /// <summary>
    /// Creates the system entity with id 0 at the origin and binds it to this scene.
    /// </summary>
    protected void AddSkillReleaseSystem()
    {
        EntitySys entity = (EntitySys)EntityManager.Instance.CreateEntity(GameMacro.ENTITY_TYPE_SYS, 0);
        entity.UpdateDataModel();
        entity.BornPos = Vector3.zero;
        entity.SetPosition(Vector3.zero);
        entity.Scene = this;
    }

    /// <summary>
    /// Stores the NPC proto id to look for, which OnTick resolves and clears. The payload goes
    /// through ToString and int.Parse, so it must print as an integer.
    /// </summary>
    private void On_L2C_FIND_NPC(object param)
    {
        int npcId = int.Parse(param.ToString());
        m_findNpcId = npcId;
    }

    /// <summary>
    /// The payload must be a boxed Vector3, and the move itself runs on the next OnTick.
    /// </summary>
    private void On_L2C_FIND_POSITION(object param)
    {
        Vector3 pos = (Vector3)param;
        m_findingPosition = true;
        m_findPosition = pos;
    }

    /// <summary>
    /// When a touch begins, clears task tracking by setting the target scene and tracked task to
    /// -1, then raycasts on NPCLayer at the touch position.
    /// </summary>
    protected void TouchHandle(TouchExt kTouch, GameObject kGO)
    {
        if (kTouch.phase == TouchPhase.Began)
        {
            DataEntry.taskModel.TargetSceneId = -1;
            DataEntry.taskModel.CurrentTrackingTask = -1;

            Transform trans = GameTools.GetHitTransformInMousePosition(kTouch.position, "NPCLayer");
            if (trans != null)
            {
                EntityNPC entityNPC = EntityManager.Instance.GetEntityByGameObject(trans.gameObject) as EntityNPC;
            }
        }
    }

    /// <summary>
    /// Starts NPC talk when the role is within 1.5 units of the NPC on the XZ plane. Otherwise it
    /// records the NPC as the target and walks to a random spot in front of it. A null NPC does
    /// nothing.
    /// </summary>
    void MoveToNpc(EntityNPC npc)
    {
        if (npc != null)
        {
            //find npc at nearby
            if (UtilsExtends.DistanceOnXZ(npc.position, m_role.position) <= 1.5f)
            {
                Singleton<NpcManager>.Instance.StartNpcTalk();
               
                //npcmodule是否由主线发起
                if (DataEntry.taskModel.CurrentTrackingTask == -1) //表示此npc挂在当前的执行组中
                {
                    Singleton<NpcManager>.Instance.TouchEntityNpcModule();
                }
                else
                {                 
                    Singleton<NpcManager>.Instance.TouchEntityNpcModule();
                }

            }
            else //寻找npc
            {
                m_role.TargetNpc = npc;

                // The offset is npc.forward turned about Y and then scaled. For example, length
                // 1.0 and angle 0 target one unit straight ahead of the NPC. A new Random is
                // created on every call.
                System.Random rd = new System.Random();
                float length = rd.Next(500, 1500) / 1000.0f; //随机一个和玩家-Npc中心的距离，范围为[0.5,1.5)米
                float diffAngle = rd.Next(-45, 45); //随机一个角度差 [-45,45)
                Quaternion quaternion = Quaternion.AngleAxis(diffAngle, new Vector3(0, 1, 0));
                Vector3 dir = quaternion * npc.forward;
                dir *= length;
                MoveToPositon(npc.position + dir);
            }
        }
    }

    /// <summary>
    /// Records the target on EntityMainRole.Instance as the navigation target and moves m_role
    /// toward it.
    /// </summary>
    void MoveToPositon(Vector3 pos)
    {
        EntityMainRole.Instance.NavigationTargetPos = pos;
        m_role.MoveTo(pos);
    }

    /// <summary>
    /// Looked up once under the scene root by the name "born"; unlike most of these getters, it
    /// never creates the node.
    /// </summary>
    public Transform bornTrans
    {
        get
        {
            if (m_bornTrans == null)
                m_bornTrans = m_kSceneGO.transform.Find("born").transform;
            return m_bornTrans;
        }
    }

    /// <summary>
    /// Created on first use as a new "effect" child of the scene root and reset with ResetAll; the
    /// cache is stored in m_skillTrans.
    /// </summary>
    public Transform effectTrans
    {
        get
        {
            if (m_skillTrans == null)
            {
                GameObject go;
                go = new GameObject("effect");
                go.transform.parent = m_kSceneGO.transform;
                go.ResetAll();
                m_skillTrans = go.transform;
            }
            return m_skillTrans;
        }
    }

    /// <summary>
    /// Always created on first use and never looked up, so an existing prefab child named "monster"
    /// is not reused.
    /// </summary>
    public Transform monsterTrans
    {
        get
        {
            if (m_monsterTrans == null)
            {
                GameObject go;
                go = new GameObject("monster");
                go.transform.parent = m_kSceneGO.transform;
                m_monsterTrans = go.transform;
            }
            return m_monsterTrans;
        }
    }

    public Transform doorTrans
    {
        get
        {
            if (m_doorTrans == null)
            {
                GameObject go;
                go = new GameObject("doors");
                go.transform.parent = m_kSceneGO.transform;
                m_doorTrans = go.transform;
            }
            return m_doorTrans;
        }
    }

    /// <summary>
    /// Only looked up, so it stays null if the prefab has no "block" child.
    /// </summary>
    public Transform blockTrans
    {
        get
        {
            if (m_blockTrans == null)
                m_blockTrans = m_kSceneGO.transform.Find("block");
            return m_blockTrans;
        }
    }

    /// <summary>
    /// NPCTrans, PlayerTrans, TouchUpdater and MoveUpdater all follow the same pattern: reuse the
    /// prefab child with that name if there is one, otherwise create it under the scene root.
    /// </summary>
    public Transform NPCTrans
    {
        get
        {
            if (m_npcTrans == null) m_npcTrans = m_kSceneGO.transform.Find("npc");
            if (m_npcTrans == null)
            {
                GameObject go;
                go = new GameObject("npc");
                go.transform.parent = m_kSceneGO.transform;
                m_npcTrans = go.transform;
            }
            return m_npcTrans;
        }
    }

    /// <summary>
    /// Always created on first use, never looked up.
    /// </summary>
    public Transform DropTrans
    {
        get
        {
            if (m_dropTrans == null)
            {
                GameObject go;
                go = new GameObject("dropItem");
                go.transform.parent = m_kSceneGO.transform;
                m_dropTrans = go.transform;
            }
            return m_dropTrans;
        }
    }

    public Transform PlayerTrans
    {
        get
        {
            if (m_playerTrans == null)
                m_playerTrans = m_kSceneGO.transform.Find("player");
            if (m_playerTrans == null)
            {
                GameObject go;
                go = new GameObject("player");
                go.transform.parent = m_kSceneGO.transform;
                m_playerTrans = go.transform;
            }
            return m_playerTrans;
        }
    }

    public Transform TouchUpdater
    {
        get
        {
            if (m_TouchUpdater == null)
                m_TouchUpdater = m_kSceneGO.transform.Find("TouchUpdater");
            if (m_TouchUpdater == null)
            {
                GameObject go;
                go = new GameObject("TouchUpdater");
                go.transform.parent = m_kSceneGO.transform;
                m_TouchUpdater = go.transform;
            }
            return m_TouchUpdater;
        }
    }

    public Transform MoveUpdater
    {
        get
        {
            if (m_MoveUpdater == null)
                m_MoveUpdater = m_kSceneGO.transform.Find("MoveUpdater");
            if (m_MoveUpdater == null)
            {
                GameObject go;
                go = new GameObject("MoveUpdater");
                go.transform.parent = m_kSceneGO.transform;
                m_MoveUpdater = go.transform;
            }
            return m_MoveUpdater;
        }
    }

    /// <summary>
    /// The scene proto id, used as the key for object, trigger and group config lookups.
    /// </summary>
    public int Id()
    {
        return m_sceneVo.protoid;
    }

    /// <summary>
    /// The config's scene type, which AddObj compares against 54.
    /// </summary>
    public int SceneType
    {
        get
        {
            return m_sceneVo.stype;
        }
    }

    public bool ExactSync
    {
        get
        {
            return m_isExactSync;
        }
        set
        {
            m_isExactSync = value;
        }
    }

    /// <summary>
    /// Per-frame update in a fixed order: trigger manager, pending NPC search, pending position
    /// move, time-scale recovery, then delayed spawns. A pending NPC search is cleared even when no
    /// NPC with that proto id exists.
    /// </summary>
    public virtual void OnTick(float dt)
    {
        if (m_triggerMgr != null)
        {
            m_triggerMgr.OnUpdate(dt);
        }

        if (m_findNpcId != 0)
        {
            EntityNPC entityNPC = EntityManager.Instance.GetEntityByProtoId(m_findNpcId) as EntityNPC;

            MoveToNpc(entityNPC);
            m_findNpcId = 0;
        }
        if (m_findingPosition)
        {
            MoveToPositon(m_findPosition);
            m_findingPosition = false;
             
        }


        //timescale recover counter
        if (timeScaleRecoverTime > 0)
            timeScaleRecoverTime -= dt;

        // Recovery fires on the tick that takes the countdown below zero, putting time scale back
        // to 1 and the focus back on the main role. For example, PlayVictorEff sets 0.35 × 4.0 =
        // 1.4, so recovery waits until the summed dt passes 1.4.
        if (timeScaleRecoverTime < 0)
        {
            Time.timeScale = 1;
            timeScaleRecoverTime = 0;

            focusTarget = EntityMainRole.Instance;
        }
        //to be spawn group spawn counter
        if (m_tobespawnGroup != null && m_tobespawnGroup.Count > 0)
        {
            // Walking from the last index down means the indices added to m_toberemovedSpawner
            // come in descending order, so the RemoveAt calls below never shift an index that is
            // still waiting to be removed.
            for (int index = m_tobespawnGroup.Count - 1; index >= 0; index--)
            {
                float counter = m_tobespawnGroupCounters[index];
                counter -= dt;
                m_tobespawnGroupCounters[index] = counter;

                // When a counter runs out, one object spawns and the counter resets to the full
                // interval, with no carry-over of the excess. At most one object per group spawns
                // in a tick.
                if(counter <= 0)
                {
                    float interval = m_tobespawnGroupIntervals[index];
                    m_tobespawnGroupCounters[index] = interval;
                    List<SceneObjVo> group = m_tobespawnGroup[index];
                    if (group.Count >0)
                    {
                        SceneObjVo obj = group[0];
                        Vector3 pos = m_tobespawnGroupPoses[index];
                        // A zero queued position means each object uses its own born position; any
                        // other position places every object of the group there.
                        if (pos == Vector3.zero)
                        {
                            pos.Set(obj.bornx, obj.borny, obj.bornz);
                        }
                        AddObj(obj.otype, obj.protoid, pos, obj.force, obj.order, obj.group, obj.intype, obj.face, 0, obj.buffids);
                        group.RemoveAt(0);
                    }

                    if(group.Count == 0)
                    {
                        m_toberemovedSpawner.Add(index);
                    }
                }
            }

            foreach(int toremove in m_toberemovedSpawner)
            {
                int i = toremove;
                m_tobespawnGroupIntervals.RemoveAt(i);
                m_tobespawnGroupCounters.RemoveAt(i);
                m_tobespawnGroupPoses.RemoveAt(i);
                m_tobespawnGroup.RemoveAt(i);
            }

            m_toberemovedSpawner.Clear();
        }
    }

    /// <summary>
    /// Queues a configured group to spawn one object at a time, spread evenly over t. For example,
    /// 4 objects and t = 2.0 give an interval of 0.5, so they appear after about 0.5, 1.0, 1.5 and
    /// 2.0 of summed tick time. An empty group is not queued, but the new-hand step is still
    /// reported. BuildSceneRes must have created the lists first.
    /// </summary>
    public void PushToBeSpawnGroup(int groupId, float t, Vector3 pos)
    {
        List<SceneObjVo> group = DataEntry.sceneObjModel.GetCfgsByGroupId(Id(), groupId);
        if(group.Count > 0)
        {
            m_tobespawnGroup.Add(group);
            m_tobespawnGroupPoses.Add(pos);

            float interval = t / group.Count;
            m_tobespawnGroupIntervals.Add(interval);
            m_tobespawnGroupCounters.Add(interval);
        }

		NewRoleLog (m_sceneVo.protoid,groupId);
    }

    /// <summary>
    /// Parses "speed,time" and applies the speed at once, with a recovery countdown of time ×
    /// speed. The parsed items must be boxed floats for the casts to unbox. For example, "0.35,4.0"
    /// gives a time scale of 0.35 and a countdown of 1.4.
    /// </summary>
    public virtual void OnTimeScale(string paramStr)
    {
        object[] args = BTTool.Instance.StrToList(paramStr);
        float speed = (float)args[0];
        float time = (float)args[1];
        Time.timeScale = speed;
        timeScaleRecoverTime = time * speed;
    }

    /// <summary>
    /// Reads the trigger config for this scene and order, then hands its condition, action,
    /// parameter lists, delay and order to the trigger manager.
    /// </summary>
    public void AddTrigger(int order)
    {
        TriggerVo vo = DataEntry.triggerModel.GetConfig(Id(), order);
        m_triggerMgr.AddTrigger(vo.condition, vo.GetConditionParamList(), vo.action, vo.GetActionParamList(), vo.delay, vo.order);
    }

    /// <summary>
    /// Schedules the action behind a new timer condition initialised with the given delay,
    /// registered under the given order.
    /// </summary>
    public void DelayAction(float delay, TriggerNode action, int order)
    {
        TriggerNode condition = new Condition_Timer();
        condition.Init(delay, 1, 0f);
        condition.m_id = 3;
        m_triggerMgr.AddTrigger(condition, action, order);
    }

    /// <summary>
    /// Stamps the event type on the context before forwarding it, so one context object can be
    /// reused for different events.
    /// </summary>
    public void HandleEvent(TriggerEvent evt, TriggerEventContext context)
    {
        context.triggerEvent = evt;
        m_triggerMgr.HandleEvent(context);
    }

    public virtual void MissionComplete(bool bVictory)
    {
        
    }

    /// <summary>
    /// Adds num to the counter, with a missing id starting at 0, and raises Counter with the id and
    /// the new total. For example, UpdateCounter(5, 2) twice leaves counter 5 at 4; a negative num
    /// lowers it.
    /// </summary>
    public void UpdateCounter(int id, int num)
    {
        int curNum = 0;
        m_CounterDic.TryGetValue(id, out curNum);
        int afterNum = curNum + num;
        m_CounterDic[id] = afterNum;
        m_counterEventContext.SetParam("counter_id", id);
        m_counterEventContext.SetParam("counter_num", afterNum);
        HandleEvent(TriggerEvent.Counter, m_counterEventContext);
    }

    /// <summary>
    /// Runs once per scene: slows time to 0.35 with a 1.4 recovery countdown and hands m_theLastOne
    /// to the camera manager.
    /// </summary>
    public void PlayVictorEff()
    {
        if (m_isVictorEffPlayed) return;
        m_isVictorEffPlayed = true;
        OnTimeScale("0.35,4.0");
        Singleton<CameraManager.CameraMgr>.Instance.MissionComplete(m_theLastOne);
    }

    /// <summary>
    /// A null stored target falls back to EntityMainRole.Instance, so the result is null only when
    /// that is null too.
    /// </summary>
    public EntityBase focusTarget { get { return m_focusTarget == null ? EntityMainRole.Instance : m_focusTarget; } set{ m_focusTarget = value; }}

    /// <summary>
    /// Returns the camera offset for the victory orbit. The first call after BuildSceneData builds
    /// it from the focus target's forward plus up weighted by cameraHeight, normalised, scaled to
    /// cameraDis and turned by initrote; each later call turns the previous offset by diffAngle
    /// about Y. For example, forward (0, 0, 1) gives (0, 1.25, 1) / 1.60 ≈ (0, 0.78, 0.62), which
    /// times 6.5 is about (0, 5.08, 4.06) before the -240° turn.
    /// </summary>
    public Vector3 VictorCameraPos()
    {
        if((m_specialFocusCount++) == 0){
            m_lastCameraPos = initrote * (focusTarget.forward.normalized + Vector3.up.normalized * cameraHeight).normalized * cameraDis;
        }else{
            m_lastCameraPos = rote * m_lastCameraPos;
        }
        return m_lastCameraPos;
    }

    /// <summary>
    /// Samples the focus target's position on the first call and keeps it. Vector3.zero marks the
    /// value as unset, so a target standing exactly at the origin is sampled again on every call.
    /// </summary>
    public Vector3 VictorFocusPos()
    {
        if (m_focusPos == Vector3.zero) {
            m_focusPos = focusTarget.position;
        }
        return m_focusPos;
    }

    /// <summary>
    /// Set by AddRole and cleared by destory.
    /// </summary>
    public EntityMainRole mainRole
    {
        get
        {
            return m_role;
        }
    }

    public int CreateTime
    {
        get
        {
            return m_CreateTime;
        }
        set
        {
            m_CreateTime = value;
        }
    }

    public bool isFinal
    {
        get
        {
            return m_isFinal;
        }
        set
        {
            m_isFinal = value;
        }
    }

    /// <summary>
    /// Empty in this class; the start time passed in is not stored here.
    /// </summary>
    public virtual void StartRecordTime(int StartTime)
    {
    }

    /// <summary>
    /// Raises StoryTouched with the story id, plus the toucher's position and the toucher itself
    /// when one is given. The context is shared, so with a null toucher the pos and trigger values
    /// from an earlier call are still in it.
    /// </summary>
    public void TouchStory(EntityBase toucher, int storyId)
    {
        m_storytouched_context.SetParam("storyId", storyId);
        if(toucher != null)
        {
            m_storytouched_context.SetParam("pos", toucher.position);
            m_storytouched_context.SetParam("trigger", toucher);
        }
        HandleEvent(TriggerEvent.StoryTouched, m_storytouched_context);
    }

	/// <summary>
	/// Empty hook in this class.
	/// </summary>
	public virtual void SceneLoaded()
	{
	}
}
