/*
 * Tracks the scene's NPC entities on every tick and shows a clickable icon above one when the main
 * role comes near and that NPC's config has a dialogue icon. Clicking the icon does one of two
 * things: for an NPC it builds a TaskEventParam of the NPC's function modules and tasks and asks
 * Lua to open the NPC windows, and for a task entity it runs that entity's interaction. Opening a
 * talk focuses the scene camera on the NPC and hides the main HUD. Lua answers through
 * L2C_OPEN_MODULE_WINDOW, which opens the chosen module or selects a task, and through
 * L2C_SHOW_UI, which hides or restores the interface. Init must run before ticks arrive, and
 * Destruct undoes its registrations.
 */
using Engine;
using Engine.Utility;
using UnityEngine;
using System;
using System.Collections.Generic;
using UGUIExtend;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NpcManager : Singleton<NpcManager>, ITick
{
    /// <summary>
    /// Set true while an in-range NPC has its icon shown, and set false when that NPC leaves range.
    /// </summary>
    public bool isOpenTalk = false;
    /// <summary>
    /// False while HiddenInView has hidden the HUD; true again after ResetInView or Destruct.
    /// </summary>
    public bool isShowPlayer = true;
    public int SubIndex = -1;

    /// <summary>
    /// Threshold compared with the result of DistanceOnXZSquare in DoNpcTalk.
    /// </summary>
    private const float DISTANCE = 4f;
    /// <summary>
    /// Seconds between proximity scans in DoNpcTalk.
    /// </summary>
    private const float CHECK_CD = 0.1F;
    /// <summary>
    /// Snapshot of NPC entities, taken once by ConverToEntityNPC during Init; NPCs created later
    /// are not scanned.
    /// </summary>
    private List<EntityNPC> m_NPCList;
    /// <summary>
    /// The entity whose icon is showing, or null. It is the target of clicks, of the camera focus
    /// and of StartNpcTalk.
    /// </summary>
    private EntityBase m_ActiveEntity;
    /// <summary>
    /// Created on first use and refilled for every later NPC click.
    /// </summary>
    LuaEventParams.TaskEventParam m_TaskParam;
    float m_UpdateTime = 0;
    /// <summary>
    /// RectTransform of the icon being positioned. It is cached on first show and cleared when the
    /// active NPC leaves range.
    /// </summary>
    private RectTransform m_Trans;

    /// <summary>
    /// One icon object per sprite name, kept for reuse.
    /// </summary>
    private Dictionary<string, GameObject> m_DictClickDialog;
    /// <summary>
    /// Last state passed to SetActive, so repeated calls with the same value are skipped.
    /// </summary>
    private bool m_isVisible = false;
    private GameObject m_CurDialog;
    /// <summary>
    /// NpcVo of the last NPC found in range; GetForwardTargetAngle reads its offsets.
    /// </summary>
    NpcVo npcVo;

    /// <summary>
    /// The NPC list must exist before the first OnTick reaches DoNpcTalk, so it is built before the
    /// tick is registered.
    /// </summary>
    public void Init()
    {
        ConverToEntityNPC();
        TickManager.Instance.AddTick(this);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.L2C_OPEN_MODULE_WINDOW, OnOpenModuleWindow);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.L2C_SHOW_UI, OnShowUI);
    }

    /// <summary>
    /// NPC功能对话，移动摄像头特写镜头拉回来时通知游戏界面加载
    /// </summary>
    /// <param name="isShow"></param>
    void OnShowUI(object isShow)
    {
        // The payload must convert to an integer string. 0 hides the interface and pauses touch;
        // any other value restores both.
        int type = Int32.Parse(isShow.ToString());
        if (type == 0)
        {
            TouchManager.Instance.Pause();
            HiddenInView();
            MainView.Instance.m_objRightInfoView.SetActive(false);
        }
        else
        {
            ResetInView();
            // The right info panel stays hidden in battle scenes even when the rest of the
            // interface returns.
            if (!DataEntry.sceneModel.IsBattleSceneById(DataEntry.roleModel.SceneId))
            {
                MainView.Instance.m_objRightInfoView.SetActive(true);
            }
            TouchManager.Instance.Resume();
            MainView.Instance.ShowAll();
        }
    }



    public void OnTick(float dt)
    {
        // Time accumulates across ticks, so the scan runs only once the total exceeds CHECK_CD.
        // With 0.033 s frames it runs on every fourth tick, because 0.132 > 0.1.
        m_UpdateTime += dt;
        DoNpcTalk();
    }

    private void DoNpcTalk()
    {
        if (m_UpdateTime > NpcManager.CHECK_CD)
        {
            m_UpdateTime = 0;
            for (int i = 0; i < m_NPCList.Count; ++i)
            {
                // The whole list is scanned, so when several NPCs are in range the last one in
                // list order becomes m_ActiveEntity. Only the X and Z axes are measured, and
                // ProtoId 6 never gets an icon.
                EntityNPC entity = m_NPCList[i];
                //原坐标Z轴会出现偏差，只计算XZ轴上距离
                if (UtilsExtends.DistanceOnXZSquare(EntityMainRole.Instance.position, entity.position) < NpcManager.DISTANCE && !entity.ProtoId.Equals(6))
                {
                    npcVo = entity.GetNPCVo();
                    // A dialogIcon of "0" means the NPC gets no icon, so it is skipped.
                    if (npcVo.dialogIcon.Equals("0"))
                    {
                        continue;
                    }
                    ShowNpcDialogue(entity, npcVo.dialogIcon, npcVo.dialogHeight);
                    // Presetting the timer to CHECK_CD makes the next tick's total exceed it.
                    // While any NPC is near, the scan therefore runs every tick and the icon is
                    // repositioned as the camera moves.
                    m_UpdateTime = NpcManager.CHECK_CD;
                    isOpenTalk = true;
                }
                else
                {
                    // Only the active NPC leaving range hides the icon and clears the cached
                    // transform; other out-of-range NPCs change nothing.
                    if (m_ActiveEntity != null && m_ActiveEntity.Equals(entity))
                    {
                        HideNpcDialogue();
                        m_Trans = null;
                        m_ActiveEntity = null;
                        isOpenTalk = false;
                    }
                }
            }
        }
    }
    public void StartNpcTalk()
    {
        // Does nothing without an active NPC, leaving the camera and HUD as they are.
        if (m_ActiveEntity != null)
        {
            SceneController.Instance.CurrentScene.focusTarget = m_ActiveEntity;
            HiddenInView();
            SceneController.Instance.NpcTalkCullingMask();
        }
    }

    public void EndNpcTalk()
    {
        // Unlike StartNpcTalk, this makes no active-NPC check, so it runs even when no talk is
        // open.
        RestoreMainCamera();        
    }

    /// <summary>
    /// 隐藏右下方界面:暂时屏蔽主界面显示
    /// </summary>
    public void HiddenInView()
    {
        MainView.Instance.HideAll();
        MoveController.Instance.SetActiveJoyStick(false);
        UGUIHUDManager.GetInstance().SetActive(false);
        MainView.GetInstance().MessageTip.SetActive(false);
        isShowPlayer = false;
    }
    /// <summary>
    /// 重置右下方界面
    /// </summary>
    public void ResetInView()
    {
        MoveController.Instance.SetActiveJoyStick(true);
        UGUIHUDManager.GetInstance().SetActive(true);
        MainView.GetInstance().MessageTip.SetActive(true);
        isShowPlayer = true;
    }
    /// <summary>
    /// 还原屏幕特写
    /// </summary>
    private void RestoreMainCamera()
    {

        SceneController.Instance.CurrentScene.focusTarget = EntityMainRole.Instance;
        // Empty completion callback; nothing waits for the camera reset to finish.
        FbCamera.STATE_TWEENING_CALLBACK d = delegate(object obj)
        {
        };
        CameraManager.CameraMgr.Instance.CameraCtrl.Reset(d, 0);
        SceneController.Instance.RestoreCamera();
        // ResetInView does not call MainView.ShowAll. The main view stays hidden after
        // HiddenInView until OnShowUI receives a non-zero value.
        ResetInView();
    }

    //==========================================================
    //=====================       NPC UI       =================
    //==========================================================

    public void ShowNpcDialogue(EntityBase entity, string icoName = "StarS", float height = 2)
    {
        // Becomes the target for clicks and for the range check that later hides the icon.
        m_ActiveEntity = entity;
        GameObject npcDialogue = CreateNpcDialogueUI(icoName);
        // The icon is anchored at the NPC's spawn position raised by height, not at its current
        // position, so a moving NPC's icon stays in place.
        Vector3 tempPos = entity.BornPos;
        tempPos = tempPos + new Vector3(0, height, 0);
        Vector3 scrPos = GameTools.mainCamera.WorldToScreenPoint(tempPos);
        if (m_Trans == null)
        {
            m_Trans = npcDialogue.GetComponent<RectTransform>();
        }
        //计算出对应摄像机的高度和宽度
        float sx = (((float)scrPos.x - (float)GameTools.mainCamera.pixelWidth * 0.5f) / (float)GameTools.mainCamera.pixelWidth) * GameTools.DEFAULT_SCREEN_WIDTH;
        // Screen pixels become an offset from screen centre, scaled to the design resolution. For
        // example, scrPos.x 1440 on a 1920-pixel-wide camera gives (1440 - 960) / 1920 = 0.25 of
        // DEFAULT_SCREEN_WIDTH to the right of centre.
        float sy = (((float)scrPos.y - (float)GameTools.mainCamera.pixelHeight * 0.5f) / (float)GameTools.mainCamera.pixelHeight) * GameTools.DEFAULT_SCREEN_HEIGHT;
        m_Trans.anchoredPosition = new Vector2(sx, sy);
        SetActive(true);
    }


    /// <summary>
    /// 选择NPC功能按钮，打开对应界面
    /// </summary>
    /// <param name="obj"></param>
    private void OnOpenModuleWindow(object obj)
    {
        // A missing payload, or one that is not a TaskEventParam, counts as a cancel: the talk
        // ends and the TaskFunc window closes.
        LuaEventParams.TaskEventParam param = obj as LuaEventParams.TaskEventParam;
        if (param == null)
        {
            EndNpcTalk();
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, LuaWindowType.TaskFunc);
        }
        else
        {
            int ID = param.returnId;
            // returnType 0 means ID names a module window; any other value means ID is a task
            // passed to C2L_TASK_SELECT.
            if (param.returnType == 0)
            {
                switch (ID)
                {
                    case 10010:
                        break;

                    case 10039:
                        string[] str = AccountConfig.Instance.GetGameSetting();
                        LuaEventParams.SystemSetEventParam sp = new LuaEventParams.SystemSetEventParam();
                        sp.sign = 1;
                        sp.param = str;
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ID, sp);
                        break;

                    case 10093://兑换
                        string strRight = "Right";
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, LuaWindowType.GuildBoss, strRight);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ID);
                        break;

                    case 100115://宗门邀请记录
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, LuaWindowType.GuildBoss);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ID);
                        break;

                    case 10074://商店
                        // Without a guild, window 10074 itself opens. In a guild, GuildBoss and
                        // GuildView open instead and 10074 does not.
                        if (DataEntry.roleModel.GuildId == 0)
                        {
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ID);
                        }
                        else
                        {
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, LuaWindowType.GuildBoss, "Right");
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, LuaWindowType.GuildView);
                        }
                        break;

                    default:
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ID);
                        break;
                }
                // The camera returns to the main role only for module choices; the task branch
                // below leaves the NPC close-up in place.
                EndNpcTalk();
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, LuaWindowType.TaskFunc);
            }
            else
            {
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, LuaWindowType.TaskFunc);
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_TASK_SELECT, ID);
            }
        }
    }

    /// <summary>
    /// 关闭NPC功能对话UI
    /// </summary>
    private void HideNpcDialogue()
    {
        SetActive(false);
    }


    /// <summary>
    /// 获取触发窗口数据，并显示窗口
    /// </summary>
    public void TouchEntityNpcModule()
    {
        if (m_ActiveEntity == null)
            return;
        if (m_ActiveEntity != null && m_ActiveEntity.entityType == EntityType.EntityType_Npc)
        {
            // The same object is refilled on each click, so the lists assigned below replace those
            // of the previous NPC.
            m_TaskParam = m_TaskParam == null ? new LuaEventParams.TaskEventParam() : m_TaskParam;
            DataEntry.npcModel.ParsingFuncConfig((m_ActiveEntity as EntityNPC).ProtoId);
            m_TaskParam.NpdId = (m_ActiveEntity as EntityNPC).ProtoId;
            m_TaskParam.Levels = DataEntry.npcModel.GetModuleLevelList();
            m_TaskParam.ModuleIDs = DataEntry.npcModel.GetModuleIdList();
            m_TaskParam.ModuleNames = DataEntry.npcModel.GetModuleNameList();
            // The type list is requested for the module name count so that the four lists line up
            // by index.
            m_TaskParam.TypeList = DataEntry.npcModel.GetNpcTypeList(m_TaskParam.ModuleNames.Count);
            List<TaskVo> npcTaskList = DataEntry.taskModel.GetTaskListByNPCId((m_ActiveEntity as EntityNPC).ProtoId);
            // Tasks are added before the count check below, so an NPC with tasks but no modules
            // still gets the TaskFunc window.
            AddNpcFuncList(npcTaskList);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, LuaWindowType.NpcView, (m_ActiveEntity as EntityNPC).ProtoId);
            if (m_TaskParam.ModuleNames.Count > 0)
            {
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, LuaWindowType.TaskFunc, m_TaskParam);
            }
            StartNpcTalk();
        }
    }

    /// <summary>
    /// Turns a task type into its Chinese category label for the option text. Any type not listed
    /// falls back to the branch-quest label.
    /// </summary>
    public String GetTaskTypeName(TASK_TYPE t)
    {
        string tName;
        switch (t)
        {
            case TASK_TYPE.MAIN:
                tName = "主线";
                break;
            case TASK_TYPE.BRANCH:
                tName = "支线";
                break;
            case TASK_TYPE.DAILY:
                tName = "日常";
                break;
            case TASK_TYPE.GUILD_RING:
                tName = "跑环";
                break;
            default:
                tName = "支线";
                break;
        }
        return tName;
    }
    /// <summary>
    /// Expects m_TaskParam and its four lists to be filled already, as TouchEntityNpcModule does.
    /// Inserting at index i keeps tasks in their order ahead of the modules: tasks A and B with
    /// module M give A, B, M. Each task row gets type 1 and level 1.
    /// </summary>
    public void AddNpcFuncList(List<TaskVo> taskList)
    {
        for (int i = 0; i < taskList.Count; ++i)
        {
            m_TaskParam.ModuleIDs.Insert(i, taskList[i].taskid);
            m_TaskParam.ModuleNames.Insert(i, GetTaskTypeName((TASK_TYPE)taskList[i].type) + "：" + taskList[i].taskName);
            m_TaskParam.TypeList.Insert(i, 1);
            m_TaskParam.Levels.Insert(i, 1);
        }
    }

    /// <summary>
    /// 获取和NPC摄像机的夹角
    /// </summary>
    public float GetForwardTargetAngle(EntityBase focusTarget, GameObject sourceObj, ref Vector3 m_OffsetValue)
    {
        Vector3 targetPos = focusTarget.position;
        Vector3 mainPos = GameTools.mainCamera.gameObject.transform.position;
        float z = targetPos.z - mainPos.z;
        float x = targetPos.x - mainPos.x;
        // Bearing from the camera to the target in the XZ plane, in degrees, minus the target's
        // facing and 45. For example, a target 1 unit along +X and +Z from the camera with face 0
        // gives atan2(1, 1) = 45, so the result is 0.
        float _sAngle = Mathf.Atan2(z, x) * Mathf.Rad2Deg - focusTarget.face - 45;
        //设置界面偏移
        m_OffsetValue = new Vector3(npcVo.offsetX, npcVo.offsetY, npcVo.offsetZ);
        // The offset comes from npcVo, the NPC last found in range by DoNpcTalk, which is not
        // necessarily focusTarget.
        return _sAngle;
    }



    private void ConverToEntityNPC()
    {
        m_NPCList = new List<EntityNPC>();
        List<EntityBase> temp = EntityManager.Instance.GetEntityListByType(EntityType.EntityType_Npc);
        for (int i = 0; i < temp.Count; ++i)
        {
            m_NPCList.Add(temp[i] as EntityNPC);
        }
    }

    public void Destruct()
    {
        // Reverses Init: the tick and listeners are removed, the icon is hidden and the state is
        // reset. Cached icons stay in m_DictClickDialog and are reused if Init runs again.
        TickManager.Instance.RemoveTick(this);
        if (m_NPCList != null)
        {
            m_NPCList.Clear();
        }
        HideNpcDialogue();
        m_ActiveEntity = null;
        m_isVisible = false;
        isShowPlayer = true;
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.L2C_OPEN_MODULE_WINDOW, OnOpenModuleWindow);
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.L2C_SHOW_UI, OnShowUI);
    }

    //================================================================
    //=======================      NPC Tips     ======================
    //================================================================
    #region NPC TIPS

    public GameObject CreateNpcDialogueUI(string uiName)
    {
        // Each sprite name builds its icon only once. Later requests return the cached object and
        // make it m_CurDialog, the object SetActive toggles.
        if (m_DictClickDialog == null) m_DictClickDialog = new Dictionary<string, GameObject>();
        if (m_DictClickDialog.ContainsKey(uiName))
        {
            m_CurDialog = m_DictClickDialog.GetValue(uiName);
            return m_CurDialog;
        }
        m_CurDialog = new GameObject("UGUINpdDialoguePanel");
        Image newGameObjectImage = m_CurDialog.AddComponent<Image>();
        SpriteManager.Instance.SetImage(newGameObjectImage, uiName);
        // Parented under the UI canvas's parent, beside the canvas rather than inside it.
        m_CurDialog.transform.SetParentExt(GameTools.UICanvas.transform.parent);
        newGameObjectImage.SetNativeSize();
        // A click on any cached icon goes to OnPointerClick, which acts on m_ActiveEntity
        // regardless of which icon was hit.
        UGUIEventHandlerBase.AddListener(m_CurDialog, UGUIEventType.EU_POINTERCLICK, OnPointerClick);
        m_DictClickDialog.Add(uiName, m_CurDialog);
        return m_CurDialog;
    }

    void OnPointerClick(GameObject target, BaseEventData evtData)
    {
        if (m_ActiveEntity == null)
        {
            return;
        }
        // NPC entities open the function windows; task entities run their own interaction with the
        // main role.
        if (m_ActiveEntity.entityType == EntityType.EntityType_Npc)
        {
            TouchEntityNpcModule();
        }
        else if (m_ActiveEntity.entityType == (int)EntityType.EntityType_Task)
        {
            m_ActiveEntity.OnInteractive(EntityMainRole.Instance,true);
        }
    }

    public void SetActive(bool value)
    {
        // The guard compares against the last requested state, not the object's actual state, and
        // only the current icon is toggled.
        if (m_isVisible == value) return;
        m_isVisible = value;
        if (m_CurDialog != null)
        {
            m_CurDialog.SetActiveExt(value);
        }
    }
    #endregion
}
