/*
 * Builds and drives the main in-game HUD from a UI bundle: it loads the prefab once, wires up the
 * navigation bars, resource bar, exp slider, role info, chat entrance and right-side info zone,
 * then shows, hides and slides those panels. LoadMainView must run first, because nearly every
 * field stays null until the asynchronous OnLoadComplete callback fills it. OnLoadComplete also
 * records each panel's home position, and HideAll, ShowAll and OnHideSecondNav tween panels away
 * from and back to those positions with DOTween. One shared instance is reached through Instance,
 * and its constructor subscribes to the exp and menu-reminder events that refresh the slider and
 * the menu badge.
 */
using UnityEngine;
using DG.Tweening;
using CommonUI;
using Engine;
using LuaEventParams;
using UnityEngine.UI;

public class MainView
{
    /// <summary>
    /// Runs once, when Instance is first read. It marks the view as shown before anything is loaded
    /// and subscribes SetExp and SetMenuRedPoint to their global events.
    /// </summary>
    public MainView() 
    {
        m_showMainView = true;
        Engine.GameDispatcher.AddEventListener(Engine.CSharpGameEvent.C2C_UPDATE_LV_EXPR, SetExp);
        Engine.GameDispatcher.AddEventListener(Engine.CSharpGameEvent.GLOBAL_MENU_REMINDER_ON, SetMenuRedPoint);
    }

    /// <summary>
    /// Lights the menu button's badge if any child of the secondary nav grid has an active
    /// "Reminder" object, and stops at the first match. activeInHierarchy means a reminder under a
    /// hidden parent does not count. It reads m_gridSecNav and m_menuRedPointIamge, which
    /// OnLoadComplete assigns.
    /// </summary>
    void SetMenuRedPoint()
    {
        for (int i = 0; i < m_gridSecNav.transform.childCount; i++)
        {
            if (m_gridSecNav.transform.GetChild(i).FindChild("Reminder").gameObject.activeInHierarchy)
            {
                m_menuRedPointIamge.gameObject.SetActiveExt(true);
                return;
            }
        }
        m_menuRedPointIamge.gameObject.SetActiveExt(false);
    }

    /// <summary>
    /// On the first call, the requested state is stored and the bundle download starts;
    /// OnLoadComplete applies that state later. Later calls apply the state at once through
    /// SetActive.
    /// </summary>
    public void LoadMainView(bool defaultState = true)
    {
        if(m_kMainView == null)
        {
            m_bDefaultState = defaultState;
            string url = URLConst.GetUI("UGUIMainView");
            ResourceManager.Instance.DownLoadBundle(url, OnLoadComplete, 100);
        } else
        {
            SetActive(defaultState);

            //luatips问题如：重连面板出来了，随之右侧任务提示信息也会显示出来，这就有些尴尬
            if(DataEntry.loginModel.reLoginFlag)
            {
                m_bIsNavHide = true;
                OnHideSecondNav();
                DataEntry.loginModel.reLoginFlag = false;
            }
        }
    }

	/// <summary>
	/// The order of steps matters. The prefab is parented under the root canvas and placed at
	/// sibling index 2 before any children are looked up. The components are initialised before the
	/// home positions are captured, and SetExp seeds the slider once.
	/// </summary>
	void OnLoadComplete(object userdata)
	{
        m_kMainView = ResourceManager.GetGameObject(URLConst.GetUI("UGUIMainView"));
        GameObject UGUIRootCanvas = GameObject.Find("UGUIRootCanvas");
        m_kMainViewTrans = m_kMainView.GetComponent<RectTransform>();
        m_kMainViewTrans.SetParentExt(UGUIRootCanvas.transform);
        UtilsForLua.SetAutoSize(m_kMainViewTrans,"FullScreenWindow");
        m_kMainViewTrans.SetSiblingIndex(2);
        m_kMainViewTrans.localScale = new Vector3(1, 1, 1);
        m_kMainView.SetActiveExt(true);
        m_rectMainNavRootTrans = m_kMainViewTrans.FindChild("MainNav") as RectTransform;
        m_rectMainNavLayout = m_rectMainNavRootTrans.FindChild("Layout") as RectTransform;
        m_vec3MainLayoutNavOriginLocalPos = m_rectMainNavLayout.localPosition;
        this.m_kMainNavRoot = m_rectMainNavRootTrans.gameObject;
        m_kMainNav.Init(m_kMainNavRoot, MainViewComponent.NAV_TYPE.MAIN);
        m_gridMainNav = m_rectMainNavLayout.GetChild(0).GetComponent<GridLayoutGroup>();

        m_rectSecNavRootTrans = m_kMainViewTrans.FindChild("SecNav") as RectTransform;
        m_rectSecNavLayout = m_rectSecNavRootTrans.FindChild("Layout") as RectTransform;
        m_gridSecNav = m_rectSecNavLayout.GetChild(0).GetComponent<GridLayoutGroup>();
        m_vec3SecLayoutNavOriginLocalPos = m_rectSecNavLayout.localPosition;
        m_kSecNavRoot = m_rectSecNavRootTrans.gameObject;
        m_kSecNav.Init(m_kSecNavRoot, MainViewComponent.NAV_TYPE.SEC);

        m_rectThirdNavRootTrans = m_kMainViewTrans.FindChild("ThirdNav") as RectTransform;
        m_rectThirdNavLayout = m_rectThirdNavRootTrans.FindChild("Layout") as RectTransform;

        m_rectFourthNavRootTrans = m_kMainViewTrans.FindChild("FourthNav") as RectTransform;
        m_rectFourthNavLayout = m_rectFourthNavRootTrans.FindChild("Layout") as RectTransform;
        m_kFourthNavRoot = m_rectFourthNavRootTrans.gameObject;
        m_kFourthNav.Init(m_kFourthNavRoot, MainViewComponent.NAV_TYPE.FOURTH);

        m_btnHideNav = m_kMainViewTrans.FindChild("btnHideNav").GetComponent<Button>();
        m_rectBtnHideNavTrans = m_btnHideNav.gameObject.GetComponent<RectTransform>();
        m_piPeiAnimator = m_btnHideNav.transform.FindChild("UI_pipeizhong");
        m_piPeiAnimator.gameObject.SetActiveExt(false);

        m_imgHideNav = m_kMainViewTrans.FindChild("btnHideNav").GetComponent<Image>();
        SpriteManager.Instance.SetImage(m_imgHideNav, "5v5");
        m_btnHideNav.onClick.AddListener(OnOpen5v5Panel);

        m_ResBar = m_kMainViewTrans.FindChild("ResBar").GetComponent<RectTransform>();
        m_btnMenuNav = m_ResBar.FindChild("btn_Menu").GetComponent<Button>();
        m_menuRedPointIamge = m_btnMenuNav.transform.FindChild("point").GetComponent<Image>();
        SpriteManager.Instance.SetImage(m_menuRedPointIamge, "point");
        m_menuRedPointIamge.gameObject.SetActiveExt(false);
        m_btnMenuNav.onClick.AddListener(OnHideSecondNav);
        m_btnSetNav = m_ResBar.FindChild("Btn_Set").GetComponent<Button>();
        m_btnSetNav.onClick.AddListener(OnOpenSetPanel);
        m_Exp = m_kMainViewTrans.FindChild("Exp");
        m_sliderExp = m_Exp.FindChild("Slider_exp").GetComponent<Slider>();
        m_sliderExp.interactable = false;
        SetExp();

        m_kRoleInfoRoot = m_kMainViewTrans.FindChild("RoleInfo").gameObject;
        m_rectRoleInfoTrans = m_kRoleInfoRoot.GetComponent<RectTransform>();
        m_kRoleInfoView.Init(m_kRoleInfoRoot, this);

        m_rectEquipTipRootTrans = m_kMainViewTrans.transform.FindChild("AvailableItem") as RectTransform;
        AvailableItemTips.InitAvailableItemTips(m_rectEquipTipRootTrans.gameObject);

        // Goes through the singleton rather than this. It reaches the same object only when this
        // view is the shared instance.
        Instance.teamHead.ShowHeadInfo(true);

        m_rectChatEntranceRootTrans = m_kMainViewTrans.Find("ChatEntrance") as RectTransform;
        m_objChatEntrance = m_rectChatEntranceRootTrans.gameObject;
        m_kChatEntrance.Init(m_objChatEntrance);
        m_MessageTip.Init(m_kMainViewTrans.FindChild("MessageTip").gameObject);

        m_rectRightInfoView = m_kMainViewTrans.FindChild("RightInfoZone") as RectTransform;
        m_objRightInfoView = m_rectRightInfoView.gameObject;
        m_kRightInfoView.Init(m_objRightInfoView, this);

        // These home positions are the anchors that HideAll adds its ±1000 offsets to and that
        // ShowAll tweens back to.
        m_vec3RightOriginPos  = m_rectRightInfoView.localPosition;
        m_vec3BarOriginPos = m_ResBar.localPosition;
        m_vec3FourthNavOriginPos = m_rectFourthNavRootTrans.localPosition;
        m_vec3ThirdNavOriginPos = m_rectThirdNavRootTrans.localPosition;
        m_vec3SecNavOriginPos = m_rectSecNavRootTrans.localPosition;
        m_vec3MainNavOriginPos = m_rectMainNavRootTrans.localPosition;
        m_vec3RoleInfoOriginPos = m_rectRoleInfoTrans.localPosition;
        m_vec3BtnHideNavOriginPos = m_rectBtnHideNavTrans.localPosition;
        m_vec3EquipTipOriginPos = m_rectEquipTipRootTrans.localPosition;

        // Listeners that react synchronously to this event run before the hide offsets, the
        // resource bar, the mask and the chat-close image below are assigned.
        GameDispatcher.Dispatch(CSharpGameEvent.GLOBAL_MAINVIEW_LOADED);
        GameDispatcher.DispatchToLua(CSharpGameEvent.GLOBAL_MAINVIEW_LOADED);
        // Worked example: a secondary nav resting at local y 0 is sent to y -595 when
        // OnHideSecondNav hides it.
        m_vecSecHideDir = new Vector3(0, -595, 0);
        // Nothing moves between the earlier capture and this line, so this holds the same value as
        // m_vec3SecNavOriginPos.
        m_vecSecOriginRootLocalPos = m_rectSecNavRootTrans.localPosition;


        m_vecMainHideDir = new Vector3(0, -146, 0);
        m_vecMainOriginRootLocalPos = m_rectMainNavRootTrans.localPosition;

        m_vecHideNavDir = new Vector3(0, -148, 0);
        m_vecHideNavOriginRootLocalPos = m_rectBtnHideNavTrans.localPosition;

        m_resourcesBar = new ResourcesBar();
		m_resourcesBar.m_paramCache = "MainView";
        m_resourcesBar.Init(m_ResBar.gameObject);

        // Setting the current state to the opposite of the default keeps SetActive's "unchanged"
        // early return from skipping the first application.
        m_bCurrentState = !m_bDefaultState;
        SetActive(m_bDefaultState);

        m_mask = m_kMainViewTrans.FindChild("Mask").gameObject;
        m_mask.SetActiveExt(false);
        UGUIEventHandlerBase.AddListener(m_mask, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnMaskClick);

        m_chatClose = m_kMainViewTrans.FindChild("ChatClose").GetComponent<Image>();
        SpriteManager.Instance.SetImage(m_chatClose, "liaotianClose");
        SetChatCloseShow(false);
        UGUIEventHandlerBase.AddListener(m_chatClose.gameObject, UGUIExtend.UGUIEventType.EU_POINTERCLICK, (target, data) => CSharpWindowType.Close(ModuleType.CHAT_PANEL));

        // Syncs the badge with any reminders that were already active when the HUD finished
        // loading.
        SetMenuRedPoint();
	}

    public void SetChatCloseShow(bool show)
    {
        m_chatClose.gameObject.SetActiveExt(show);
    }

    /// <summary>
    /// The mask is only enabled while the navs are slid away, so clicking it restores them.
    /// </summary>
    void OnMaskClick(GameObject target, UnityEngine.EventSystems.BaseEventData eventData)
    {
        if(m_bIsNavHide)
            OnHideSecondNav();
    }

    /// <summary>
    /// The red channel decides whether the matching animation shows. For example, white (r = 1)
    /// hides it, and a grey with r = 0.5 shows it.
    /// </summary>
    public void Set5V5Image(Color color)
    {
        m_imgHideNav.color = color;
        if (m_imgHideNav.color.r < 1)
        {
            m_piPeiAnimator.gameObject.SetActiveExt(true);
        }
        else
        {
            m_piPeiAnimator.gameObject.SetActiveExt(false);
        }
    }

    public void DestroyMainView()
    {
        m_kMainView.Destroy();
    }

    /// <summary>
    /// Does nothing before the prefab has loaded or when the value already matches m_bCurrentState.
    /// The right info zone is started or cleared rather than just toggled. The mask follows the
    /// nav-hide flag whatever value is passed.
    /// </summary>
    public void SetActive(bool value)
    {
        if (null == m_kMainView || value == m_bCurrentState) return;
        if (value)
        {
            m_kRightInfoView.StartUp();
        }
        else
        {
            m_kRightInfoView.Clear();
        }
        m_Exp.gameObject.SetActive(value);
        m_ResBar.gameObject.SetActive(value);
        m_kMainNav.SetActive(value);
        m_kSecNav.SetActive(value);
        m_kFourthNav.SetActive(value);
        m_kRoleInfoView.SetActive(value);
        m_bCurrentState = value;
        m_btnHideNav.gameObject.SetActive(value);
        m_mask.SetActiveExt(m_bIsNavHide);
        if (m_rectEquipTipRootTrans != null)
            m_rectEquipTipRootTrans.gameObject.SetActiveExt(value);
    }

    public void SetChatActive(bool value)
    {
    }

    public void SetExp()
    {
        // Gives the fraction of the current level's requirement that has been earned. For example,
        // Exp 300 with lvexp 1200 gives 0.25. The float cast keeps integer division from
        // truncating that result to 0.
        m_sliderExp.value = (float)DataEntry.roleModel.Exp / DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).lvexp;
    }

    /// <summary>
    /// Gated by role level. Below the function's activeParam, a red tip shows its lockInfo;
    /// otherwise Lua is asked to open the window. If no function entry is found, nothing happens.
    /// </summary>
    public void OnOpen5v5Panel()
    {
        FuncVo funcvo = DataEntry.funcModel.GetFuncVoByFuncId(11055);
        if (funcvo != null)
        {
            if (DataEntry.roleModel.Lv < funcvo.activeParam)
            {
                QuickTips.ShowRedQuickTips(funcvo.lockInfo);
            }
            else
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100134);
        }
    }

    public void OnOpenSetPanel()
    {
        // The current saved game settings are handed to the Lua settings window, with sign set to
        // 1.
        string[] ori = AccountConfig.Instance.GetGameSetting();
        LuaEventParams.SystemSetEventParam e = new LuaEventParams.SystemSetEventParam();
        e.sign = 1;
        e.param = ori;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10039, e);
    }

    //预防连续点击触发错误
    private float m_fLastHideTime = 0;
    /// <summary>
    /// The debounce window equals the tween duration, so a new toggle cannot start mid-slide. For
    /// example, clicks at t = 10.0 and t = 10.3 run only the first; a click at t = 10.6 is
    /// accepted. Hiding targets the stored origin plus the offset, and showing returns to the
    /// origin.
    /// </summary>
    public void OnHideSecondNav()
    {
        if (Time.time - m_fLastHideTime < m_fTweeningTime)
            return;
        m_fLastHideTime = Time.time;
        m_kSecNav.MaskEnable = true;

        if (!m_bIsNavHide)
        {
            m_mask.SetActiveExt(true);
            m_kRightInfoView.HideWrapper(true);
            m_rectSecNavRootTrans.DOLocalMove(m_vec3SecNavOriginPos + m_vecSecHideDir, m_fTweeningTime);
        }
        else
        {
            m_mask.SetActiveExt(false);
            m_kRightInfoView.Show();
            m_rectSecNavRootTrans.DOLocalMove(m_vecSecOriginRootLocalPos, m_fTweeningTime);
        }

        // This must run before the flag flips, because OnHideMainNav reads the old state to pick
        // its direction.
        this.OnHideMainNav();
        m_bIsNavHide = !m_bIsNavHide;
    }

    /// <summary>
    /// Hiding offsets from the current position rather than the stored origin, so it relies on the
    /// caller's debounce to start from rest. For example, a main nav at y 0 goes to y -146, and the
    /// hide button goes down by 148.
    /// </summary>
    public void OnHideMainNav()
    {
        if (m_bIsNavHide)
        {
            m_rectBtnHideNavTrans.DOLocalMove(m_vecHideNavOriginRootLocalPos, m_fTweeningTime);
            m_rectMainNavRootTrans.DOLocalMove(m_vecMainOriginRootLocalPos, m_fTweeningTime);
        }
        else
        {
            m_rectBtnHideNavTrans.DOLocalMove(m_rectBtnHideNavTrans.localPosition + m_vecHideNavDir, m_fTweeningTime);
            m_rectMainNavRootTrans.DOLocalMove(m_rectMainNavRootTrans.localPosition + m_vecMainHideDir, m_fTweeningTime);
        }
    }

    public void OnHideNav() {
    }

	public TeamHead teamHead { get { return m_kTeamHead;} }

	public GameObject mainView{get{return m_kMainView;}}

	/// <summary>
	/// m_fTweeningTime sets both the nav toggle slide and the debounce window in OnHideSecondNav.
	/// TweeningFunc uses the component duration.
	/// </summary>
	private static readonly float m_fTweeningTime = 0.5f;
	private static readonly float m_fComponentTweeningTime = 0.5f;

    /// <summary>
    /// These are fixed 1000-unit offsets that HideAll adds to each panel's home position.
    /// </summary>
    private Vector3 m_vec3MoveUpDir = new Vector3(0, 1000, 0);
    private Vector3 m_vec3MoveDownDir = new Vector3(0, -1000, 0);
    private Vector3 m_vec3MoveLeftDir = new Vector3(-1000, 0, 0);
    private Vector3 m_vec3MoveRightDir = new Vector3(1000, 0, 0);

    /// <summary>
    /// Slides each panel 1000 units toward an edge. The right info zone, the nav bars, the hide-nav
    /// button and the equip tips go right; the resource bar goes up; the fourth nav and role info
    /// go left. ShowMainView turns false at once, while ShowAll only sets it true once its tween
    /// finishes. The nav-hide flag is left untouched here.
    /// </summary>
    public void HideAll()
    {
        TweeningFunc(m_rectRightInfoView, m_vec3RightOriginPos + m_vec3MoveRightDir);
        TweeningFunc(m_ResBar, m_vec3BarOriginPos + m_vec3MoveUpDir);
        TweeningFunc(m_rectFourthNavRootTrans, m_vec3FourthNavOriginPos + m_vec3MoveLeftDir);
        TweeningFunc(m_rectThirdNavRootTrans, m_vec3ThirdNavOriginPos + m_vec3MoveRightDir);
        TweeningFunc(m_rectSecNavRootTrans, m_vec3SecNavOriginPos + m_vec3MoveRightDir);
        TweeningFunc(m_rectMainNavRootTrans, m_vec3MainNavOriginPos + m_vec3MoveRightDir);
        TweeningFunc(m_rectBtnHideNavTrans, m_vec3BtnHideNavOriginPos + m_vec3MoveRightDir);
        TweeningFunc(m_rectRoleInfoTrans, m_vec3RoleInfoOriginPos + m_vec3MoveLeftDir);
        m_kChatEntrance.Hide();
        TweeningFunc(m_rectEquipTipRootTrans, m_vec3EquipTipOriginPos + m_vec3MoveRightDir);
        m_showMainView = false;

        // The task flag is cleared only outside battle scenes.
        if (!DataEntry.sceneModel.IsBattleSceneById( DataEntry.roleModel.SceneId))
        {
            DataEntry.taskModel.taskTurn = false;
        }
    }

    Vector3 m_vec3MainNavOriginPos;
    Vector3 m_vec3SecNavOriginPos;
    Vector3 m_vec3ThirdNavOriginPos;
    Vector3 m_vec3FourthNavOriginPos;
    Vector3 m_vec3RoleInfoOriginPos;
    Vector3 m_vec3BtnHideNavOriginPos;
    Vector3 m_vec3EquipTipOriginPos;
    Vector3 m_vec3RightOriginPos;
    Vector3 m_vec3BarOriginPos;

	Vector3 m_vec3MainLayoutNavOriginLocalPos;
	Vector3 m_vec3SecLayoutNavOriginLocalPos;

    GridLayoutGroup m_gridMainNav;

    bool m_bDefaultState = false;
    bool m_showMainView;

    Image m_menuRedPointIamge;
    Button m_btnMenuNav;
    Button m_btnSetNav;

    GridLayoutGroup m_gridSecNav;

    Slider m_sliderExp;

    Vector3 m_vecSecHideDir;
    Vector3 m_vecSecOriginRootLocalPos;

    Vector3 m_vecMainHideDir;
    Vector3 m_vecMainOriginRootLocalPos;

    Vector3 m_vecHideNavDir;
    Vector3 m_vecHideNavOriginRootLocalPos;

    /// <summary>
    /// Every component slide is linear and lasts 0.5 s. SetUpdate(true) makes the tween use
    /// unscaled time, so it still runs while Time.timeScale is 0. The optional callback fires when
    /// the tween completes.
    /// </summary>
    public void TweeningFunc(Transform target, Vector3 targetPos, TweenCallback callback = null)
	{
		Tween tween = target.DOLocalMove (targetPos, m_fComponentTweeningTime);
		tween.SetEase (Ease.Linear);
        tween.SetUpdate(true);
        if (callback != null)
            tween.OnComplete(callback);
	}

    /// <summary>
    /// Resets the nav-hide flag and mask, because the secondary and main navs return to their home
    /// positions rather than to their toggled-away offsets. ShowMainView becomes true only when the
    /// main nav tween completes, 0.5 s later. The right info zone is reactivated only outside
    /// battle scenes.
    /// </summary>
    public void ShowAll()
    {
        TweenCallback show = () =>
        {
            m_showMainView = true;
        };

        m_bIsNavHide = false;
        m_mask.SetActiveExt(false);
        TweeningFunc(m_ResBar, m_vec3BarOriginPos);
        TweeningFunc(m_rectRightInfoView, m_vec3RightOriginPos);
        TweeningFunc(m_rectFourthNavRootTrans, m_vec3FourthNavOriginPos);
        TweeningFunc(m_rectThirdNavRootTrans, m_vec3ThirdNavOriginPos);
        TweeningFunc(m_rectSecNavRootTrans, m_vec3SecNavOriginPos);
        TweeningFunc(m_rectMainNavRootTrans, m_vec3MainNavOriginPos, show);
        TweeningFunc(m_rectBtnHideNavTrans, m_vec3BtnHideNavOriginPos);
        TweeningFunc(m_rectRoleInfoTrans, m_vec3RoleInfoOriginPos);
        m_kChatEntrance.Show();
        if (!DataEntry.sceneModel.IsBattleSceneById(DataEntry.roleModel.SceneId))
        {
            Instance.m_objRightInfoView.SetActive(true);
            m_kRightInfoView.Show();
        }
        TweeningFunc(m_rectEquipTipRootTrans, m_vec3EquipTipOriginPos);
    }

    public void ShowTeamInfo()
    {

    }

    public void HideTeamInfo()
    {
    }

    /// <summary>
    /// The tips root stays null until OnLoadComplete runs, so calls made earlier do nothing.
    /// </summary>
    public void EquipTipsShow(bool value)
    {
        if (m_rectEquipTipRootTrans != null)
            m_rectEquipTipRootTrans.gameObject.SetActiveExt(value);
    }

    public MessageTip MessageTip
    {
        get{
            return m_MessageTip;
        }
    }

    public bool ShowMainView
    {
        get
        {
            return m_showMainView;
        }
        set 
        {
            m_showMainView = value;
        }
    }

    /// <summary>
    /// The setter changes only the flag, not the mask or the positions, but it decides which branch
    /// OnHideSecondNav takes next.
    /// </summary>
    public bool IsNavHide
    {
        get
        {
            return m_bIsNavHide;
        }
        set
        {
            m_bIsNavHide = value;
        }
    }

    #region Components
    /// <summary>
    /// These are created with the view but stay unbound until OnLoadComplete passes them their
    /// prefab roots.
    /// </summary>
    MainViewComponent.Nav m_kMainNav = new MainViewComponent.Nav();
    MainViewComponent.Nav m_kSecNav = new MainViewComponent.Nav();
    MainViewComponent.Nav m_kFourthNav = new MainViewComponent.Nav();
    MainViewComponent.RoleInfoView m_kRoleInfoView = new MainViewComponent.RoleInfoView();
    MainViewComponent.ChatEntrance m_kChatEntrance = new MainViewComponent.ChatEntrance();
    MainViewComponent.TaskInfoView m_kTaskInfo = new MainViewComponent.TaskInfoView();
    MainViewComponent.TaskInfoView m_kBranchTaskInfo = new MainViewComponent.TaskInfoView();
    MainViewComponent.RightInfoView m_kRightInfoView = new MainViewComponent.RightInfoView();

    /// <summary>
    /// Forwards to the main task info component.
    /// </summary>
    public int CurrentTaskId{get{return m_kTaskInfo.CurrentTaskId;}}

    public MainViewComponent.RoleInfoView RoleInfoPanel { get { return m_kRoleInfoView; } }
    #endregion

    #region gui
    MessageTip m_MessageTip = new MessageTip();
    GameObject m_kMainView = null;
	RectTransform m_kMainViewTrans;
	RectTransform m_rectMainNavRootTrans;
	RectTransform m_rectSecNavRootTrans;
	RectTransform m_rectThirdNavRootTrans;
	RectTransform m_rectFourthNavRootTrans;
	RectTransform m_rectTeamInfoRootTrans;
    RectTransform m_rectEquipTipRootTrans;

	RectTransform m_rectMainNavLayout;
    RectTransform m_rectSecNavLayout;
	RectTransform m_rectThirdNavLayout;
    RectTransform m_rectFourthNavLayout;
    RectTransform m_rectRoleInfoTrans;

    RectTransform m_rectChatEntranceRootTrans;
    RectTransform m_rectRightInfoView;
    RectTransform m_rectTaskRootTrans;
    RectTransform m_rectBranchTaskRootTrans;

    RectTransform m_rectBtnHideNavTrans;

    GameObject m_kMainNavRoot;
    GameObject m_kSecNavRoot;
    GameObject m_kFourthNavRoot;
    GameObject availableItemTips;
	GameObject m_kRoleInfoRoot;
	GameObject m_objChatEntrance;
    public GameObject m_objRightInfoView;
    GameObject m_kTask;
    GameObject m_kBranchTask;

    /// <summary>
    /// True while OnHideSecondNav has slid the secondary and main navs away and enabled the mask.
    /// </summary>
    bool m_bIsNavHide = false;
    bool m_bIsThirdNavHide = true;
    public bool isActiveChat = false;

    /// <summary>
    /// Holds the last value SetActive applied, and SetActive uses it to skip repeated calls.
    /// </summary>
    bool m_bCurrentState = false;

    TeamHead m_kTeamHead = new TeamHead();
    //满足条件后，点击此处迅速进入5v5匹配界面
    private Transform m_piPeiAnimator;
    private Image m_imgHideNav;
    private Button m_btnHideNav;
    private float m_fLastThirdNavSwitchTime = 0;
    private RectTransform m_ResBar;//状态栏
    private Transform m_Exp; //经验条
    private ResourcesBar  m_resourcesBar;
    private GameObject m_mask;
    private Image m_chatClose;

    #endregion

    #region 单例定义

    /// <summary>
    /// The view is created lazily on first access, and that is when the constructor's event
    /// subscriptions happen.
    /// </summary>
    static MainView instance;
    static public MainView Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MainView();
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns the same shared object as Instance and creates it on first use.
    /// </summary>
    static public MainView GetInstance()
    {
        return Instance;
    }

    #endregion

    public static bool newbieFlag = false;
}
