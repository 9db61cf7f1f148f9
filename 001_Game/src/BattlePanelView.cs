/*
 * Owns the battle HUD: a lazily loaded panel hosting the role, skill, boss, weapon-switch and QTE
 * sub-views plus the back, auto-fight and resurrection widgets. loadBattlePanelUI downloads the
 * bundle on first use and finishes in Init, which parents the panel, looks up its children, shows
 * the sub-views, applies the requested visibility and registers dispatcher listeners; later calls
 * only toggle visibility. The auto-fight mode on EntityMainRole is derived from the carrier flag,
 * the scene type and two AccountConfig settings, shut type for full auto and shot type for auto
 * fire. UpdateAutoBtn mirrors that mode in the button icons, right-stick visibility and skill
 * layout, and SetActive(true) reruns all these refreshes once the panel exists.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using UGUIDRAG;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = Engine.Utility.Log;

public class BattlePanelView : Singleton<BattlePanelView>
{
    /// <summary>
    /// 战斗界面
    /// </summary>
    private GameObject m_BattlePanelObj;

    /// <summary>
    /// 角色信息
    /// </summary>
    private BattleRoleUI m_BattleRoleUI;

    /// <summary>
    /// 技能栏
    /// </summary>
    private BattleSkillUI m_BattleSkillUI;

    /// <summary>
    /// BOSS的血量
    /// </summary>
    private BattleBossUI m_BattleBossUI;

    /// <summary>
    /// 切物栏
    /// </summary>
    private BattleSwitchWeaponUI m_BattleSwitchWeaponUI;

    /// <summary>
    /// QTEUI
    /// </summary>
    private BattleQTEUI m_BattleQTEUI;

    /// <summary>
    /// Visibility requested by the first loadBattlePanelUI call, applied at the end of Init once
    /// the bundle has loaded.
    /// </summary>
    private bool m_DefaultState;

    private bool m_IsOpen = false;

    private bool temp = false;


    /// 界面按钮
    private GameObject m_BackBtnObj;

    private Button m_BackBtnCP;

    private GameObject m_AutoFightBtnObj;

    private Button m_AutoFightBtnCP;

    private Image m_AutoFightImageCP;

    private GameObject m_Image_zidongzhandoubtObj;

    private GameObject m_Image_zhandoubtObj;


    private GameObject m_ZhanjiBtnObj;

    private Button m_ButtonZhanji;

    private GameObject m_ShijianNode;


    private bool m_isCarrierUp;

    /// <summary>
    /// Thumb image of the right stick; OnUpdateCarrier swaps its sprite between the carrier attack
    /// icon and "putonggongji1".
    /// </summary>
    private Image m_rightFingerCP;
    /// <summary>
    /// Digit images for the resurrection countdown: key 1 holds the tens digit, key 2 the ones
    /// digit.
    /// </summary>
    private Dictionary<int ,Image> m_numGrid;
    private RectTransform m_rectRightFinger;
    private RectTransform m_btnRoll;

    private GameObject m_ResurObj;

    private Text m_DownTimeText;

    private GameObject m_ResurTimeObj;
    private GameObject m_DownTimeObj;
    

    /// <summary>
    /// Replaced on every loadBattlePanelUI call, so if several calls arrive before the bundle
    /// finishes, only the latest callback runs on completion.
    /// </summary>
    private CALLBACK m_completeCallBack;

    public delegate void CALLBACK(object param = null);

    /// <summary>
    /// 战斗界面节点
    /// </summary>
    public GameObject BattlePanelObj
    {
        get
        {
            return m_BattlePanelObj;
        }
    }
    
    /// <summary>
    /// 角色信息
    /// </summary>
    public BattleRoleUI BattleRoleUI
    {
        get
        {
            return m_BattleRoleUI;
        }
    }

    /// <summary>
    /// 技能栏
    /// </summary>
    public BattleSkillUI BattleSkillUI
    {
        get
        {
            return m_BattleSkillUI;
        }
    }

    /// <summary>
    /// BOSS的血量
    /// </summary>
    public BattleBossUI BattleBossUI
    {
        get
        {
            return m_BattleBossUI;
        }
    }

    /// <summary>
    /// 切物栏
    /// </summary>
    public BattleSwitchWeaponUI BattleSwitchWeaponUI
    {
        get
        {
            return m_BattleSwitchWeaponUI;
        }
    }

    /// <summary>
    /// QTEUI
    /// </summary>
    public BattleQTEUI BattleQTEUI
    {
        get
        {
            return m_BattleQTEUI;
        }
    }

    /// <summary>
    /// Sub-views are created here but get their GameObjects only when Init calls Show on each.
    /// </summary>
    public BattlePanelView()
    {
        m_BattlePanelObj = null;
        m_BattleRoleUI = new BattleRoleUI();
        m_BattleSkillUI = new BattleSkillUI();
        m_BattleBossUI = new BattleBossUI();
        m_BattleSwitchWeaponUI = new BattleSwitchWeaponUI();
        m_BattleQTEUI = new BattleQTEUI();
        m_numGrid = new Dictionary<int, Image>();
    }

    public void Destroy()
    {
        RemoveListener();
        // Listeners are removed before the panel object is destroyed, so no dispatcher event
        // reaches handlers for a destroyed panel.
        m_BattlePanelObj.Destroy();
    }

    public void loadBattlePanelUI(bool isActive = true, CALLBACK callback = null)
    {
        m_completeCallBack = callback;
        // First call: starts the bundle download and leaves visibility and the callback to
        // LoadBattlePanelUIComplete, which invokes the callback even when isActive is false.
        if (m_BattlePanelObj == null)
        {
            m_DefaultState = isActive;
            string url = URLConst.GetUI("UGUIBattlePanelView");
            ResourceManager.Instance.DownLoadBundle(url, LoadBattlePanelUIComplete, 500);
        }
        else
        {
            // Later calls: the weapon-switch bar follows the panel's visibility, the boss bar is
            // hidden, and the callback runs only when showing.
            SetActive(isActive);
            m_BattleSwitchWeaponUI.SetActive(isActive);
            m_BattleBossUI.SetActive(false);

            if (isActive && m_completeCallBack != null)
            {
                m_completeCallBack(null);
            }
        }
    }

    private void LoadBattlePanelUIComplete(object userData)
    {
        // The panel object has to be set before Init, which reads it throughout.
        m_BattlePanelObj = ResourceManager.GetGameObject(URLConst.GetUI("UGUIBattlePanelView"));
        Init();
        if (m_completeCallBack != null)
        {
            m_completeCallBack(null);
        }
    }

    private void Init()
    {
        // Init expects a UGUIRootCanvas object in the scene; the panel is parented under it at
        // sibling index 2 and sized as a full-screen window.
        GameObject uiParent = GameObject.Find("UGUIRootCanvas");

        CopyStoryManager.Instance.Init(uiParent);

        m_BattlePanelObj.transform.SetParentExt(uiParent.transform, false);

        m_BattlePanelObj.transform.SetSiblingIndex(2);

        UtilsForLua.SetAutoSize(m_BattlePanelObj.transform as RectTransform, "FullScreenWindow");

        m_BattlePanelObj.SetActiveExt(true);

        m_BackBtnObj = m_BattlePanelObj.transform.FindChild("BattlebtnQuit").gameObject;

        m_BackBtnCP = m_BackBtnObj.GetComponent<Button>();

        UGUIEventHandlerBase.AddListener(m_BackBtnObj, UGUIExtend.UGUIEventType.EU_POINTERCLICK, BackBtnCallBack);

        m_AutoFightBtnObj = m_BattlePanelObj.transform.FindChild("BattlebtnAutoFight").gameObject;

        m_AutoFightBtnCP = m_AutoFightBtnObj.GetComponent<Button>();

        m_Image_zidongzhandoubtObj = m_AutoFightBtnObj.transform.FindChild("Image_zidongzhandoubt").gameObject;

        m_Image_zhandoubtObj = m_AutoFightBtnObj.transform.FindChild("Image_zhandoubt").gameObject;

        // Auto-fight reacts to a long press rather than a click.
        UGUIEventHandlerBase.AddListener(m_AutoFightBtnObj, UGUIExtend.UGUIEventType.EU_LONGPRESS, AutoFightCallBack);

        m_ZhanjiBtnObj = m_BattlePanelObj.transform.FindChild("BattleZhanjiBtn").gameObject;

        m_ButtonZhanji = m_ZhanjiBtnObj.GetComponent<Button>();

        UGUIEventHandlerBase.AddListener(m_ZhanjiBtnObj, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnZhanjiBtnClick);

        //战斗状态
        m_ShijianNode = m_BattlePanelObj.transform.FindChild("shijianNode").gameObject;

        m_BattleRoleUI.Show(m_BattlePanelObj, "BattleRoleUI");

        m_BattleSkillUI.Show(m_BattlePanelObj, "BattleSkillUI");

        m_BattleBossUI.Show(m_BattlePanelObj, "BattleBossUI");

        m_BattleSwitchWeaponUI.Show(m_BattlePanelObj, "BattleSwitchWeaponUI");

        // The boss bar starts hidden while the weapon-switch bar starts shown.
        m_BattleBossUI.SetActive(false);

        m_BattleSwitchWeaponUI.SetActive(true);

        m_BattleQTEUI.Show(m_BattlePanelObj, "BattleQTEUI");

        

        RectTransform panel = m_BattlePanelObj.transform as RectTransform;

        m_rectRightFinger = panel.FindChild("RightFinger") as RectTransform;
        m_rightFingerCP = m_rectRightFinger.FindChild("thumb").GetComponent<Image>();

        m_btnRoll = UtilsForLua.GetChildObjectByPath(BattlePanelObj, "BattleSkillUI/jineng4").transform as RectTransform;

        // 右摇杆功能
        TouchManager.instance.RegisterRightButton(m_rectRightFinger.gameObject, new Vector2(GameTools.DEFAULT_SCREEN_WIDTH, 0) + m_rectRightFinger.anchoredPosition, m_rectRightFinger.rect.width, m_rectRightFinger.rect.height);

        m_DownTimeObj = m_BattlePanelObj.transform.FindChild("DownTime").gameObject;
        m_DownTimeText = m_DownTimeObj.GetComponent<Text>();
        m_DownTimeText.text = "";

        m_ResurTimeObj = m_BattlePanelObj.transform.FindChild("ResurTime").gameObject;
        // Grid children "1" and "2" fill keys 1 and 2 of m_numGrid for UpateResurTime.
        for(int i = 1; i <= 2; i++)
        {
            m_numGrid[i] = m_BattlePanelObj.transform.FindChild("ResurTime/Grid/"+ i).GetComponent<Image>();
        }
        m_ResurObj = m_BattlePanelObj.transform.FindChild("ResurDesc").gameObject;
        // Comes after every lookup above because SetActive(true) touches the stick, auto-fight
        // images, countdown and resurrection objects.
        SetActive(m_DefaultState);

        // Listeners are added after the first SetActive, so dispatcher events reach a fully built
        // panel.
        AddListener();
    }

    private void AddListener()
    {
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, UpdateBtnStatus);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.L2C_AUTO_SHOOT, AutoShootBtnCallBack);
        GameDispatcher.AddEventListener<int,bool>(CSharpGameEvent.C2C_CARRIER_UPDATE, OnUpdateCarrier);
    }

    private void RemoveListener()
    {
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, UpdateBtnStatus);
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.L2C_AUTO_SHOOT, AutoShootBtnCallBack);
        GameDispatcher.RemoveEventListener<int, bool>(CSharpGameEvent.C2C_CARRIER_UPDATE, OnUpdateCarrier);
    }


    private void AutoShootBtnCallBack(object isAutoShoot)
    {
        UpdateAutoBtn();
    }

    private void UpdateBtnStatus(object param = null)
    {
    }

    private void BackBtnCallBack(GameObject target, BaseEventData data)
    {
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10076);
    }

    private void AutoFightCallBack(GameObject target, BaseEventData data)
    {
        // Auto-fight cannot be toggled while riding a carrier.
        if (EntityMainRole.Instance.isOnCarrier)
        {
            QuickTips.ShowRedQuickTips("载具状态无法切换状态");
            return;
        }

        // Shut type 0 means full auto is off, so this branch turns it on and the else branch turns
        // it off.
        if (AccountConfig.GetInstance().GetShutType() == 0)
        {
            // Full auto unlocks at the level stored as activeParam of function 11043.
            if (DataEntry.roleModel.Lv >= DataEntry.funcModel.GetFuncVoByFuncId(11043).activeParam)
            {
                EntityMainRole.Instance.AutoFight = RoleConst.AUTO_FIGHT_STATE.AUTO_FULL;

                // The choice is saved in AccountConfig, which OnUpdateCarrier and UpdateAutoBtn
                // read back.
                AccountConfig.GetInstance().SetShutType(1);
                UpdateAutoBtn();
                //设置自动战斗后会立刻发一个技能

                m_BattleSkillUI.RandomTime = UnityEngine.Random.Range(1, 6);
                // RandomTime gets 1 to 5, since the int overload of Random.Range excludes its
                // upper bound, and a skill click is simulated at once.
                m_BattleSkillUI.SimulateSkillBuffClick();
            }
            else
            {
                QuickTips.ShowRedQuickTips("需要等级达到" + DataEntry.funcModel.GetFuncVoByFuncId(11043).activeParam+"级");
            }
        }
        else
        {
            // Turning full auto off falls back to auto fire when shot type is 1, otherwise to
            // manual; RandomTime is reset to 6.
            AccountConfig.GetInstance().SetShutType(0);
            if (AccountConfig.GetInstance().GetShotType() == 1)
            {
                EntityMainRole.Instance.AutoFight = RoleConst.AUTO_FIGHT_STATE.AUTO_FIRE;
            }
            else
            {
                EntityMainRole.Instance.AutoFight = RoleConst.AUTO_FIGHT_STATE.DISABLE;
            }
            UpdateAutoBtn();
            m_BattleSkillUI.RandomTime = 6;
        }
    }

    private void OnZhanjiBtnClick(GameObject target, BaseEventData data)
    {
    }

    public void UpdateDownTime(string time)
    {
        if (m_DownTimeText != null)
        {
            m_DownTimeText.text = time;
        }
    }

    /// <summary>
    /// Example: 7 becomes "07" and sets sprites "o0" and "o7"; 0 or less hides the countdown. A
    /// value of 100 or more has three digits, and only the first two are drawn.
    /// </summary>
    public void UpateResurTime(int time)
    {
        string sTime = time.ToString();
        if(time <=0)
        {
            SetResDesActive(false);
            return;
        }
        else if(time < 10)
        {
            sTime = "0"+sTime;
        }
        SetResDesActive(true);

        char[] cTime = sTime.ToCharArray();
        for(int i=1;i<=2;i++)
        {
            SpriteManager.GetInstance().SetImage(m_numGrid[i], "o" + cTime[i-1]);
        }

    }

    public void SetResDesActive(bool b)
    {
        m_ResurObj.SetActiveExt(b);
        m_ResurTimeObj.SetActiveExt(b);

    }

    /// <summary>
    /// 爬塔元素按钮显示与隐藏
    /// </summary>
    /// <param name="visible">If set to <c>true</c> visible.</param>
    public void ShowTowerButton(bool visible)
    {
        // Shows the zhanji button in place of the back button, and the reverse when visible is
        // false.
        if (m_ZhanjiBtnObj != null)
            m_ZhanjiBtnObj.SetActiveExt(visible);
        if (m_BackBtnObj != null)
            m_BackBtnObj.SetActiveExt(!visible);
    }

    public void SwitchComeBackBtn(bool visible)
    {
    }

    public void UpdateAutoBtn()
    {
        // Riding a carrier or scene types 22 and 51 give the manual icon, a hidden stick and skill
        // layout 1; full auto gives the auto icon with layout 1; manual play shows the stick and
        // layout 2 only when shot type is not 1.
        if (EntityMainRole.Instance.isOnCarrier == false)
        {
            if (EntityMainRole.Instance.Scene.SceneType == 22
                || EntityMainRole.Instance.Scene.SceneType == 51)
            {
                m_Image_zidongzhandoubtObj.SetActiveExt(false);
                m_Image_zhandoubtObj.SetActiveExt(true);
                m_rectRightFinger.gameObject.SetActiveExt(false);
                m_BattleSkillUI.UpdateSkillPos(1);
            }
            else
            {
                if (AccountConfig.GetInstance().GetShutType() == 1)
                {
                    m_rectRightFinger.gameObject.SetActiveExt(false);
                    m_Image_zidongzhandoubtObj.SetActiveExt(true);
                    m_Image_zhandoubtObj.SetActiveExt(false);
                    m_BattleSkillUI.UpdateSkillPos(1);
                }
                else
                {
                    m_Image_zidongzhandoubtObj.SetActiveExt(false);
                    m_Image_zhandoubtObj.SetActiveExt(true);
                    // 手动状态
                    if (AccountConfig.GetInstance().GetShotType() == 1)
                    {
                        m_rectRightFinger.gameObject.SetActiveExt(false);
                        m_BattleSkillUI.UpdateSkillPos(1);
                    }
                    else
                    {
                        m_rectRightFinger.gameObject.SetActiveExt(true);
                        m_BattleSkillUI.UpdateSkillPos(2);
                    }
                }
            }
        }
        else
        {
            m_Image_zidongzhandoubtObj.SetActiveExt(false);
            m_Image_zhandoubtObj.SetActiveExt(true);
            m_rectRightFinger.gameObject.SetActiveExt(false);
            m_BattleSkillUI.UpdateSkillPos(1);
        }
    }

    private void UpdateObjBySceneType()
    {

        // Scene types 51 and 22 with PvP role info get the 1v1 info view; type 54 gets the 5v5
        // view and moves the auto-fight button; any other case, including 51 or 22 without PvP
        // info, hides both views and restores the standard widgets.
        if ((EntityMainRole.Instance.Scene.SceneType == 51 || EntityMainRole.Instance.Scene.SceneType == 22 ) && DataEntry.battleTypeModel.PvpRetRoleInfo != null)
        {
            Singleton<Battle1v1RoleInfoUI>.GetInstance().loadBattle1v1RoleInfoUI(true);
            m_BattleRoleUI.SetActive(false);
            m_DownTimeObj.SetActive(false);
            m_AutoFightBtnObj.SetActive(false);
            m_BackBtnObj.SetActive(false);
            m_ShijianNode.SetActive(false);
        }else if (EntityMainRole.Instance.Scene.SceneType == 54)
        {
            Singleton<Battle5V5UI>.GetInstance().Load5V5UI(true);
            m_AutoFightBtnObj.SetActive(true);

            RectTransform t = m_AutoFightBtnObj.transform as RectTransform;
            // SetActive(false) moves the button back to (-170.2, -24) when the 5v5 view was
            // active.
            t.anchoredPosition = new Vector3(-76f, -192f, 0f);

            m_DownTimeObj.SetActive(false);
            m_BattleRoleUI.SetActive(false);
            m_BackBtnObj.SetActive(false);
            m_ShijianNode.SetActive(false);
        }
        else
        {
            Singleton<Battle1v1RoleInfoUI>.GetInstance().SetActive(false);
            Singleton<Battle5V5UI>.GetInstance().SetActive(false);
            m_BattleRoleUI.SetActive(true);
            m_DownTimeObj.SetActive(true);
            m_AutoFightBtnObj.SetActive(true);
            m_BackBtnObj.SetActive(true);
            m_ShijianNode.SetActive(true);
        }
    }

    public void SetActive(bool isActivity = false)
    {
        // Does nothing until the bundle has loaded and the panel object is set.
        if (m_BattlePanelObj == null)
        {
            return;
        }

        m_BattlePanelObj.SetActiveExt(isActivity);
        if (isActivity)
        {
            // Applies the mode forced in scene types 22 and 51 before the refreshes below run.
            UpdateAutoState();
            m_BattleRoleUI.Update();
            m_BattleSkillUI.Update();
            m_BattleBossUI.Update();
            m_BattleSwitchWeaponUI.Update();

            UpdateAutoBtn();

            UpdateBtnStatus(null);

            UpdateObjBySceneType();

            SetResDesActive(false);
            // Called with its defaults; OnUpdateCarrier reads carrier state from EntityMainRole
            // rather than from its parameters, so nothing is lost.
            OnUpdateCarrier();
        }
        else
        {
            // On hide, skill cooldowns are reset and the 1v1, 5v5 and 5v5 result views are closed
            // if open, restoring the auto-fight button position the 5v5 layout moved.
            m_BattleSkillUI.ResetCD();

            if (Singleton<Battle1v1RoleInfoUI>.GetInstance().IsActive())
            {
                Singleton<Battle1v1RoleInfoUI>.GetInstance().SetActive(false);

            }
            if (Singleton<Battle5V5UI>.GetInstance().IsActive())
            {
                RectTransform t = m_AutoFightBtnObj.transform as RectTransform;
                t.anchoredPosition = new Vector3(-170.2f, -24f, 0f);
                Singleton<Battle5V5UI>.GetInstance().SetActive(false);
            }
            if (Singleton<Battle5V5ResultUI>.GetInstance().IsActive())
            {
                Singleton<Battle5V5ResultUI>.GetInstance().SetActive(false);
            }
            
        }
    }

    public void OnUpdateCarrier(int carrierId = 0, bool isUp = false)
    {
        // The weapon-switch bar is shown first, and only the carrier branch hides it again; scene
        // types 22 and 51 return early, keeping the mode UpdateAutoState set.
        this.BattleSwitchWeaponUI.SetActive(true);
        if (EntityMainRole.Instance.Scene.SceneType == 22 ||
            EntityMainRole.Instance.Scene.SceneType == 51)
        {
            return;
        }

        // On a carrier, auto-fight is disabled and the stick shows the carrier's attack icon.
        if (EntityMainRole.Instance.isOnCarrier)
        {
            EntityMainRole.Instance.AutoFight = RoleConst.AUTO_FIGHT_STATE.DISABLE;
            SpriteManager.GetInstance().SetImage(m_rightFingerCP, DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).attIcon);
            this.BattleSwitchWeaponUI.SetActive(false);
        }
        else
        {
            // Off a carrier the mode is rebuilt from the saved settings: shut type 1 gives full
            // auto, else shot type 1 gives auto fire, else manual.
            if (AccountConfig.GetInstance().GetShutType() == 1)
            {
                EntityMainRole.Instance.AutoFight = RoleConst.AUTO_FIGHT_STATE.AUTO_FULL;
            }
            else
            {
                if (AccountConfig.GetInstance().GetShotType() == 1)
                {
                    EntityMainRole.Instance.AutoFight = RoleConst.AUTO_FIGHT_STATE.AUTO_FIRE;
                }
                else
                {
                    EntityMainRole.Instance.AutoFight = RoleConst.AUTO_FIGHT_STATE.DISABLE;
                }
            }

            SpriteManager.GetInstance().SetImage(m_rightFingerCP, "putonggongji1");
        }

        // The button, skill bar and head icon are refreshed last so they see the mode and carrier
        // state set above.
        UpdateAutoBtn();
        m_BattleSkillUI.OnUpdateCarrier(EntityMainRole.Instance.CarrierId, EntityMainRole.Instance.isOnCarrier);
        m_BattleRoleUI.UpdateRoleHeadIcon();
    }

    /// <summary>
    /// 更新Auto状态，根据场景类型
    /// </summary>
    public void UpdateAutoState()
    {
        // Only scene types 22 and 51 are forced to auto fire; other scenes keep their current
        // mode.
        if (EntityMainRole.Instance.Scene.SceneType == 22
               || EntityMainRole.Instance.Scene.SceneType == 51)
        {
            EntityMainRole.Instance.AutoFight = RoleConst.AUTO_FIGHT_STATE.AUTO_FIRE;
        }
    }
}
