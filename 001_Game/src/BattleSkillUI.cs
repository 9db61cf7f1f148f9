/*
 * Drives the battle HUD's four skill slots, the combo anger bar and a random buff skill that
 * shares slot 4 with the carrier skill. Show finds the UI root and makes sure an Updater exists;
 * Init then caches each slot's button, cooldown image, cooldown text and lock child, and hooks
 * OnUpdate to the Updater's late update. Cooldowns arrive through the C2C_BATTLE_SKILL_CD event as
 * per-skill timers, which OnUpdate counts down and draws as a fill amount and seconds. Clicks on
 * slots 1 to 3 check the role level before dispatching the slot index. Slot 4 either fires the
 * carrier skill or runs the buff cycle in RandBuff: a first click rotates three buff icons, and a
 * second click or a timeout applies the shown buff, whose lifetime and then cooldown run before
 * the slot goes idle.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BattleSkillUI : BattleBaseUI
{
    /// <summary>
    /// Slots are keyed 1 to SKILL_COUNT in every per-slot dictionary, not from 0.
    /// </summary>
    private const int SKILL_COUNT = 4;

    private RectTransform m_rectSkillListRoot;


    private GameObject m_ComboObj;
    private Button m_ComboBtn;
    private GameObject m_MechineObj;
    private Button m_MechineBtn;
    private GameObject m_ComboAngerObj;
    private Slider m_ComboAngerBar;

    /// <summary>
    /// Component on the skill-list root whose onLateUpdate calls OnUpdate; AddUpdate subscribes it
    /// and Destroy unsubscribes it.
    /// </summary>
    private Updater m_updater;

    private Dictionary<int, GameObject> m_SkillObjList;
    private Dictionary<int, Image> m_SkillCPList;
    private Dictionary<int, GameObject> m_SkillCDImageObj;
    private Dictionary<int, Image> m_SkillCDImageCP;
    private Dictionary<int, GameObject> m_SkillCDTextObj;
    private Dictionary<int, Text> m_SkillCDTextCP; 
    /// <summary>
    /// Remaining cooldown seconds keyed by skill id, not by slot; OnUpdate lowers every entry each
    /// frame, so entries can fall below zero until a displayed slot clamps them.
    /// </summary>
    private Dictionary<int, float> m_timeList;
    /// <summary>
    /// Full cooldown per skill id, used as the denominator of the fill ratio.
    /// </summary>
    private Dictionary<int, float> m_originCDList; 
    private Dictionary<int, Button> m_skillButtonCPList;
    private Dictionary<int, GameObject> m_skillMaskObjList; 

    /// <summary>
    /// Maps slot index to skill id for the current Epos; SetSkillIcon and UpdateBtnStatus reload
    /// it, and OnUpdate walks it as slots 1 to Count.
    /// </summary>
    private Dictionary<int, int> m_skillList;

    private Dictionary<int, RectTransform> m_skillTransList;

    /// <summary>
    /// Skill list for Epos 4, where key 5 holds the buff skill id; OnSetCD ignores cooldown events
    /// for that id.
    /// </summary>
    private Dictionary<int, int> m_buffSkillList;
    private SkillRoleVo m_buffSkillRoleVo;
    /// <summary>
    /// Reused buffer for m_timeList keys, so OnUpdate writes the timers outside the enumeration of
    /// the dictionary.
    /// </summary>
    private List<int> findKeys;
    /// <summary>
    /// Anchored positions of the four slot roots, one set for layout type 1 and one for any other
    /// type; see UpdateSkillPos.
    /// </summary>
    private Dictionary<int, Vector2> m_skillPosOne;
    private Dictionary<int, Vector2> m_skillPosTwo;

    /// <summary>
    /// Seconds between icon rotations while the buff icons are cycling.
    /// </summary>
    private float m_buffRandInterval = 0.9f;
    /// <summary>
    /// Seconds since the buff cycle (re)started; cycling ends once this exceeds RandomTime.
    /// </summary>
    private float m_buffSkillCDAdd = 0f;
    /// <summary>
    /// Remaining buff cooldown and its full length; their ratio fills slot 4's cooldown image.
    /// </summary>
    private float m_buffSkillCDSub = 0f;
    private float m_buffSkillOriginCD = 0f;
    /// <summary>
    /// Time since the last icon rotation.
    /// </summary>
    private float m_buffBeginTime = 0f;
    private int m_curBuffId;
    private SkillBuffVo m_skillBuffVo;
    /// <summary>
    /// m_isRandFlag means the icons are cycling. m_isFirstClick flips on each click, so true means
    /// a cycle was started and awaits its second click. While m_isNeverClick is true, RandBuff's
    /// lifetime and cooldown branch stays idle.
    /// </summary>
    private bool m_isRandFlag = true;
    private bool m_isFirstClick = false;
    private bool m_isNeverClick = true;
    /// <summary>
    /// Seconds spent waiting after cycling stopped without a second click; after 3 the shown buff
    /// is applied.
    /// </summary>
    private float m_beginRandTimeCount = 0f;
    /// <summary>
    /// Seconds of cycling before it stops. After each automatic use it is redrawn as a whole number
    /// from 1 to 5, since the int overload of Random.Range excludes the maximum.
    /// </summary>
    public float RandomTime = 6f;
    /// <summary>
    /// Remaining seconds of the applied buff; the buff cooldown starts only when this reaches zero.
    /// </summary>
    private float m_curBuffLifeTime = 0f;

    private float m_randTime = 0f;
    /// <summary>
    /// Last values RandBuff wrote to slot 4's fill and text, so the UI is rewritten only when they
    /// change; Init seeds them from the scene.
    /// </summary>
    private float m_fSkillCDImageCP4FillAmount;
    private string m_strSkillCDTextCPText;


    /// <summary>
    /// Finds the BattleSkillUI child of the parent and adds an Updater if none is present before
    /// running Init, because Init ends by subscribing to that updater.
    /// </summary>
    public override void Show(GameObject parentGameObj, string UIName)
    {
        base.Show(parentGameObj, UIName);
        m_rectSkillListRoot = parentGameObj.transform.FindChild("BattleSkillUI") as RectTransform;
        m_updater = m_rectSkillListRoot.GetComponent<Updater>();
        if (m_updater == null)
        {
            m_updater = m_rectSkillListRoot.gameObject.AddComponent<Updater>();
        }
        Init();
        SetActive(true);
    }

    /// <summary>
    /// Caches the UI of every slot and the combo controls, loads the buff skill data for the
    /// current role, and starts the per-frame update.
    /// </summary>
    public void Init()
    {
        m_SkillObjList = new Dictionary<int, GameObject>(SKILL_COUNT);
        m_SkillCPList = new Dictionary<int, Image>();
        m_SkillCDImageObj = new Dictionary<int, GameObject>();
        m_SkillCDImageCP = new Dictionary<int, Image>();
        m_timeList = new Dictionary<int, float>();
        m_originCDList = new Dictionary<int, float>();
        m_SkillCDTextObj = new Dictionary<int, GameObject>();
        m_SkillCDTextCP = new Dictionary<int, Text>();
        m_skillButtonCPList = new Dictionary<int, Button>();
        m_skillMaskObjList = new Dictionary<int, GameObject>();
        findKeys = new List<int>();
        m_skillList = new Dictionary<int, int>();
        m_buffSkillList = new Dictionary<int, int>();
        m_skillBuffVo = new SkillBuffVo();
        m_buffSkillRoleVo = new SkillRoleVo();
        m_skillTransList = new Dictionary<int, RectTransform>();
        m_skillPosOne = new Dictionary<int, Vector2>();
        m_skillPosTwo = new Dictionary<int, Vector2>();

        // Layout one positions for slots 1 to 4, applied by UpdateSkillPos(1).
        m_skillPosOne.Add(1, new Vector2(352f, -230f));
        m_skillPosOne.Add(2, new Vector2(423f, -108f));
        m_skillPosOne.Add(3, new Vector2(566f, -78f));
        m_skillPosOne.Add(4, new Vector2(492f, -211f));

        m_skillPosTwo.Add(1, new Vector2(347f, -160f));
        m_skillPosTwo.Add(2, new Vector2(443f, -70f));
        m_skillPosTwo.Add(3, new Vector2(566f, -45.6f));
        m_skillPosTwo.Add(4, new Vector2(338f, -282f));

        GameObject obj = null;
        Button btn = null;
        GameObject temp = null;
        for (int i = 1; i <= SKILL_COUNT; i++)
        {

            // Each slot has an outer root named jineng<i> holding an inner button of the same
            // name; the inner one carries the icon, cooldown image, cooldown text and lock
            // overlay.
            temp = this.m_gameObj.transform.FindChild("jineng" + i).gameObject;
            m_skillTransList[i] = temp.transform as RectTransform;
            obj = temp.transform.FindChild("jineng" + i).gameObject;
            btn = obj.GetComponent<Button>();
            // All four buttons share one handler, which tells them apart by the selected object's
            // name.
            UnityEngine.Events.UnityAction skillBtnClick = new UnityEngine.Events.UnityAction(SkillBtnCallback);
            btn.onClick.AddListener(skillBtnClick);

            m_SkillCDImageObj[i] = obj.transform.FindChild("imageCD").gameObject;
            m_SkillCDImageObj[i].SetActiveExt(false);
            m_SkillCDImageCP[i] = m_SkillCDImageObj[i].GetComponent<Image>();

            m_SkillCDTextObj[i] = obj.transform.FindChild("textCD").gameObject;
            m_SkillCDTextObj[i].SetActiveExt(false);
            m_SkillCDTextCP[i] = m_SkillCDTextObj[i].GetComponent<Text>();

            m_SkillObjList[i] = temp;
            m_SkillCPList[i] = obj.GetComponent<Image>();
            m_skillMaskObjList[i] = obj.transform.FindChild("lock").gameObject;
            m_skillButtonCPList[i] = btn;
            m_skillMaskObjList[i].SetActiveExt(false);
            SpriteManager.Instance.SetImage(m_SkillCDImageObj[i].GetComponent<Image>(), "skillCD");
        }

        m_fSkillCDImageCP4FillAmount = m_SkillCDImageCP[4].fillAmount;
        m_strSkillCDTextCPText = m_SkillCDTextCP[4].text;

        m_ComboObj = m_gameObj.transform.FindChild("btnCombo").gameObject;
        // The combo button reacts on pointer down, not on click.
        UGUIEventHandlerBase.AddListener(m_ComboObj, UGUIExtend.UGUIEventType.EU_POINTERDOWN, ComboBtnObjCallback);
        m_ComboBtn = m_ComboObj.GetComponent<Button>();
        m_ComboObj.SetActiveExt(false);

        m_MechineObj = m_gameObj.transform.FindChild("btnMechine").gameObject;
        m_MechineBtn = m_MechineObj.GetComponent<Button>();
        m_MechineObj.SetActiveExt(false);

        m_ComboAngerObj = m_gameObj.transform.FindChild("CamboAngerBar").gameObject;
        m_ComboAngerBar = m_ComboAngerObj.GetComponent<Slider>();
        UnityAction<float> ComboBarScroll = new UnityAction<float>(ComboBarScrollCallback);
        m_ComboAngerBar.onValueChanged.AddListener(ComboBarScroll);
        m_ComboAngerObj.SetActiveExt(false);

        // The buff config is fetched at the level the role has for the buff skill (key 5 of Epos
        // 4).
        m_buffSkillList = DataEntry.skillRoleModel.GetRoleEposSkillList(DataEntry.roleModel.ProtoId, 4);
        m_buffSkillRoleVo = DataEntry.skillRoleModel.GetSkillRoleVo(DataEntry.roleModel.ProtoId, m_buffSkillList[5]);
        m_skillBuffVo = DataEntry.skillsModel.GetSkillBuffVo(m_buffSkillList[5], DataEntry.skillRoleModel.GetRoleSkillInfo(m_buffSkillList[5]).lv);

        // Shows the default buff icon, passing false for hideFoot.
        SetBuffSkillImage(false);

        AddUpdate(true);
    }

    public override void AddListeners()
    {
        base.AddListeners();

        // Cooldowns, weapon swaps and level-ups push state into this UI; RemoveListeners
        // unregisters the same three handlers.
        GameDispatcher.AddEventListener<int, int, float>(CSharpGameEvent.C2C_BATTLE_SKILL_CD, OnSetCD);
        GameDispatcher.AddEventListener(CSharpGameEvent.C2C_BATTLE_WEAPON_SWAP_COMPLETE, ChangeSkillBtnSprite);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, UpdateBtnStatus);
    }

    public override void RemoveListeners()
    {
        base.RemoveListeners();
        GameDispatcher.RemoveEventListener<int, int, float>(CSharpGameEvent.C2C_BATTLE_SKILL_CD, OnSetCD);
        GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_BATTLE_WEAPON_SWAP_COMPLETE, ChangeSkillBtnSprite);
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, UpdateBtnStatus);
    }

    public override void Destroy()
    {
        base.Destroy();
        // Unhooks OnUpdate so the Updater stops calling into this UI.
        AddUpdate(false);
    }

    /// <summary>
    /// Each call re-checks slot visibility, reloads the icons for slots 1 to 3, returns the buff
    /// slot to idle through ResetBuffInfo and, in full auto fight, simulates a click on it.
    /// </summary>
    public override void Update()
    {
        base.Update();
        UpdateBtnStatus();
        for (int i = 1; i <= 3; i++)
        {
            SetSkillIcon(i);
        }
        ResetBuffInfo();
        if (EntityMainRole.Instance.AutoFight == RoleConst.AUTO_FIGHT_STATE.AUTO_FULL)
            SimulateSkillBuffClick();
    }

    public override void SetActive(bool isActive = true)
    {
        base.SetActive(isActive);
    }

    /// <summary>
    /// Shows the bar once anger is positive and sets its value to the ratio. For example, 30 of 60
    /// gives 0.5; 60 of 60 gives 1, which makes ComboBarScrollCallback show the combo button.
    /// </summary>
    public void SetComboAngerValue(int AngerValue, int MaxValue)
    {
        if (!m_ComboAngerObj.activeSelf && AngerValue > 0)
        {
            m_ComboAngerObj.SetActiveExt(true);
        }
        m_ComboAngerBar.value = ((float)AngerValue / MaxValue);

        // Assigning the slider value raises onValueChanged only when the value changes; the direct
        // call applies the show/hide rules in every case.
        ComboBarScrollCallback(m_ComboAngerBar.value);
    }

   

    #region 按钮回调
    private void SkillBtnCallBackSelf(int index)
    {

    }

    //普通技能回调
    private void SkillBtnCallback()
    {
        // Reads the skill list for the current Epos and identifies the pressed slot from the
        // selected object's name.
        Dictionary<int, int> skillList = DataEntry.skillRoleModel.GetRoleEposSkillList(DataEntry.roleModel.ProtoId, DataEntry.roleModel.Epos);
        SkillVo skillVo = null;
        GameObject go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        // With no selected object the source button cannot be found, so nothing happens.
        if (go == null) return;
        string goName = go.name;
        List<int> keyList = new List<int>();
        switch (goName)
        {
            case "jineng1":
                // The unlock level comes from the skill's level-1 config; below it, a red tip
                // built from skillVo.rolelv appears instead of the slot index being dispatched.
                skillVo = DataEntry.skillModel.GetSkillConfig(skillList[1], 1);
                if (DataEntry.roleModel.Lv >= skillVo.rolelv)
                {
                    GameDispatcher.Dispatch<int>(CSharpGameEvent.C2C_BATTLE_SKILL_INDEX, 1);
                }
                else
                {
                    QuickTips.ShowRedQuickTips("角色达到Lv." + skillVo.rolelv + "开启");
                }
                break;
            case "jineng2":
                skillVo = DataEntry.skillModel.GetSkillConfig(skillList[2], 1);
                if (DataEntry.roleModel.Lv >= skillVo.rolelv)
                {
                    GameDispatcher.Dispatch<int>(CSharpGameEvent.C2C_BATTLE_SKILL_INDEX, 2);
                }
                else
                {
                    QuickTips.ShowRedQuickTips("角色达到Lv." + skillVo.rolelv + "开启");
                }
                break;
            case "jineng3":
                skillVo = DataEntry.skillModel.GetSkillConfig(skillList[3], 1);
                if (DataEntry.roleModel.Lv >= skillVo.rolelv)
                {
                    GameDispatcher.Dispatch<int>(CSharpGameEvent.C2C_BATTLE_SKILL_INDEX, 3);
                }
                else
                {
                    QuickTips.ShowRedQuickTips("角色达到Lv." + skillVo.rolelv + "开启");
                }
                break;
            case "jineng4":
                // Slot 4 dispatches the carrier skill while riding; otherwise it acts as a click
                // on the buff skill.
                if (EntityMainRole.Instance.isOnCarrier)
                {
                    GameDispatcher.Dispatch<int>(CSharpGameEvent.C2C_BATTLE_SKILL_INDEX, 4);
                }
                else
                {
                    SimulateSkillBuffClick();
                }

                break;
            default:
                break;
        }
    }

    //连击达成按钮回调
    private void ComboBtnObjCallback(GameObject target, UnityEngine.EventSystems.BaseEventData data)
    {
        // Resetting to 0 of 1 hides both the combo button and the bar through
        // ComboBarScrollCallback.
        SetComboAngerValue(0, 1);
    }

    //连击条到达指定值回调
    private void ComboBarScrollCallback(float value)
    {
        m_ComboAngerBar.value = value;
        // At 1 or above the combo button appears; below 1 it hides, and at 0 or below the bar
        // hides too.
        if (m_ComboAngerBar.value >= 1)
        {
            m_ComboObj.SetActiveExt(true);
        }
        else
        {
            m_ComboObj.SetActiveExt(false);
            if (m_ComboAngerBar.value <= 0)
            {
                m_ComboAngerObj.SetActiveExt(false);
            }
        }
    }
    #endregion


  
    /// <summary>
    /// 设置连击条是否可见
    /// </summary>
    /// <param name="isActive"></param>
    public void SetComboAngerActive(bool isActive)
    {
        m_ComboAngerObj.SetActiveExt(isActive);
    }

    /// <summary>
    /// 切换图标
    /// </summary>
    public void ChangeSkillBtnSprite()
    {
        int weaponId = EntityMainRole.Instance.weaponId;
        WeaponVo weaponVo = DataEntry.weaponModel.GetWeaponConfig(weaponId);
        // Weapons whose epos is 1 select skill set 1; any other value selects set 2.
        if (weaponVo.epos == 1)
        {
            DataEntry.roleModel.Epos = 1;
        }
        else
        {
            DataEntry.roleModel.Epos = 2;
        }
        // Slots 1 to 3 get the new set's icons and lose their cooldown overlay; timers in
        // m_timeList are keyed by skill id, so they stay as they are.
        for (int i = 1; i <= 3; i++)
        {
            SetSkillIcon(i);
            UpdateInfo(i, false);
        }
    }

    private void SkillProtoListenCallBack()
    {

    }

    /// <summary>
    /// Reloads m_skillList for the current Epos. For slots 1 to 3 it sets the lock overlay sprite
    /// and the icon from the skill's role data; slot 4 is left unchanged.
    /// </summary>
    private void SetSkillIcon(int skillPos)
    {
        m_skillList = DataEntry.skillRoleModel.GetRoleEposSkillList(DataEntry.roleModel.ProtoId, DataEntry.roleModel.Epos);
        int skillId = 0;

        if (skillPos == 4)
        {
        }
        else
        {
            skillId = m_skillList[skillPos];
            SkillRoleVo vo = DataEntry.skillRoleModel.GetSkillRoleVo(DataEntry.roleModel.ProtoId, skillId);
            Image image = m_skillMaskObjList[skillPos].GetComponent<Image>();
            SpriteManager.Instance.SetImage(image, "lock");
            SpriteManager.Instance.SetImage(m_SkillCPList[skillPos], vo.skillicon.ToString());
        }
    }

    /// <summary>
    /// Stores a cooldown both as remaining time and as full length, so a repeated event for the
    /// same skill restarts its timer. The buff skill's id is ignored, since slot 4 runs its own
    /// buff cooldown in RandBuff.
    /// </summary>
    private void OnSetCD(int skillId, int skillIndex, float cdTime)
    {
        if (skillId == m_buffSkillList[5])
        {
        }
        else
        {
            if (!m_timeList.ContainsKey(skillId))
            {
                m_timeList.Add(skillId, cdTime);
            }
            else
            {
                m_timeList[skillId] = cdTime;
            }
            m_originCDList[skillId] = cdTime;
        }
    }

    /// <summary>
    /// isAdd true subscribes OnUpdate; false unsubscribes it.
    /// </summary>
    private void AddUpdate(bool isAdd = true)
    {
        if (isAdd)
        {
            m_updater.onLateUpdate += OnUpdate;
        }
        else
        {
            m_updater.onLateUpdate -= OnUpdate;
        }
    }

    /// <summary>
    /// Each frame, ages every timer by dt and then draws cooldowns for the slots currently in use.
    /// For example, 2.5 s left of a 10 s cooldown gives fill 0.25 and text 2.5.
    /// </summary>
    private void OnUpdate(float dt)
    {
        // Keys are copied first so the values are written outside the enumeration of m_timeList.
        findKeys.Clear();
        foreach (var item in m_timeList)
        {
            findKeys.Add(item.Key);
        }

        for (int i = 0; i < findKeys.Count; i++)
        {
            m_timeList[findKeys[i]] -= dt;
        }

        // While riding, only slot 4 is drawn, keyed by the carrier's skill id, and RandBuff is not
        // advanced.
        if (EntityMainRole.Instance.isOnCarrier)
        {
            if (m_timeList.ContainsKey(DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).skillId) 
				&& m_timeList[DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).skillId] > 0)
            {
				UpdateInfo(4, true);
				m_SkillCDImageCP[4].fillAmount = m_timeList[DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).skillId] / m_originCDList[DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).skillId];
				m_SkillCDTextCP[4].text = m_timeList[DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).skillId].ToString("f1");
            }
			else if (m_timeList.ContainsKey(DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).skillId) 
					&& m_timeList[DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).skillId] <= 0)
            {
				// Clamping to zero stops the timer from drifting further negative before the
				// overlay is hidden.
				m_timeList[DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).skillId] = 0;
				m_SkillCDImageCP[4].fillAmount = 0;
				UpdateInfo(4, false);
            }
        } else
        {
			// Skills with no recorded cooldown are skipped; a finished one is clamped to zero and
			// its overlay hidden.
			for (int i = 1; i <= m_skillList.Count; i++)
	        {
	            if (m_timeList.ContainsKey(m_skillList[i]) && m_timeList[m_skillList[i]] > 0)
	            {
	                UpdateInfo(i, true);
	                m_SkillCDImageCP[i].fillAmount = m_timeList[m_skillList[i]] / m_originCDList[m_skillList[i]];
	                m_SkillCDTextCP[i].text = m_timeList[m_skillList[i]].ToString("f1");
	            }
	            else if (m_timeList.ContainsKey(m_skillList[i]) && m_timeList[m_skillList[i]] <= 0)
	            {
	                m_timeList[m_skillList[i]] = 0;
	                m_SkillCDImageCP[i].fillAmount = 0;
	                UpdateInfo(i, false);
	            }
	        }

            // The buff slot advances only when not riding.
            RandBuff(dt);
        }
    }

    /// <summary>
    /// Zeros every timer; on the next OnUpdate the finished branch hides each displayed overlay and
    /// re-enables its button.
    /// </summary>
    public void ResetCD()
    {
        List<int> keyList = new List<int>();
        foreach (var item in m_timeList)
        {
            keyList.Add(item.Key);
        }
        for (int i = 0; i < keyList.Count; i++)
        {
            m_timeList[keyList[i]] = 0;
        }
    }

    /// <summary>
    /// Shows or hides a slot's cooldown image and text and disables its Button while cooling. It
    /// acts only when the requested state differs from the image's activeSelf, so per-frame calls
    /// rarely touch the UI.
    /// </summary>
    public void UpdateInfo(int skillIndex, bool isCDing)
    {
        if (isCDing != m_SkillCDImageObj[skillIndex].activeSelf)
        {
            m_SkillCDImageObj[skillIndex].SetActiveExt(isCDing);
            m_SkillCDTextObj[skillIndex].SetActiveExt(isCDing);
            m_skillButtonCPList[skillIndex].enabled = !isCDing;
        }
    }

    /// <summary>
    /// Shows each slot root only when the role level reaches the skill's level-1 requirement and
    /// the role is not riding. The parameter from the level-up event is unused.
    /// </summary>
    private void UpdateBtnStatus(object param = null)
    {
        m_skillList = DataEntry.skillRoleModel.GetRoleEposSkillList(DataEntry.roleModel.ProtoId, DataEntry.roleModel.Epos);

        for (int i = 1; i <= m_skillList.Count; i++)
        {

            SkillVo skillvo = DataEntry.skillModel.GetSkillConfig(m_skillList[i], 1);
            if (DataEntry.roleModel.Lv >= skillvo.rolelv)
            {
                if (!EntityMainRole.Instance.isOnCarrier)
                {
                    m_SkillObjList[i].SetActiveExt(true);
                }
                else
                {
                    m_SkillObjList[i].SetActiveExt(false);
                }
            }
            else
                m_SkillObjList[i].SetActiveExt(false);
        }
    }

    /// <summary>
    /// Type 1 uses layout one and enlarges slot 4 to scale 1.54; any other type uses layout two at
    /// scale 1.
    /// </summary>
    public void UpdateSkillPos(int type)
    {
        if (type == 1)
        {
            for (int i = 1; i <= 4; i++)
            {
                m_skillTransList[i].anchoredPosition = m_skillPosOne[i];
                if (i == 4)
                {
                    m_skillTransList[i].localScale = new Vector3(1.54f, 1.54f, 1f);
                }
            }
        }
        else
        {
            for (int i = 1; i <= 4; i++)
            {
                m_skillTransList[i].anchoredPosition = m_skillPosTwo[i];
                if (i == 4)
                {
                    m_skillTransList[i].localScale = new Vector3(1, 1, 1);
                }
            }
        }
    }
    #region 逻辑
    /// <summary>
    /// Per-frame state machine for slot 4. Cycling (m_isRandFlag) rotates icons every
    /// m_buffRandInterval until RandomTime passes. Waiting (first click only) applies the shown
    /// buff after 3 s. Active (neither flag, m_isNeverClick false) counts the buff's lifetime and
    /// then its cooldown.
    /// </summary>
    public void RandBuff(float dt)
    {
        // Both timers advance on every call, even on frames where no branch reads them.
        m_buffBeginTime += dt;
        m_buffSkillCDAdd += dt;
        if (EntityMainRole.Instance.isOnCarrier)
        {
        }
        else if (m_isRandFlag)
        {
            // Rotates buff 1 to 2, 2 to 3 and 3 back to 1; if m_curBuffId matches none of them,
            // the icon stays unchanged.
            if (m_buffBeginTime > m_buffRandInterval)
            {
                m_buffBeginTime = 0;
                if (m_curBuffId == m_skillBuffVo.buffId1List[0])
                {
                    UpdateBuffImage(m_skillBuffVo.buffId2List[0]);
                }
                else if (m_curBuffId == m_skillBuffVo.buffId2List[0])
                {
                    UpdateBuffImage(m_skillBuffVo.buffId3List[0]);
                }
                else if (m_curBuffId == m_skillBuffVo.buffId3List[0])
                {
                    UpdateBuffImage(m_skillBuffVo.buffId1List[0]);
                }
            }
            else if (m_buffSkillCDAdd > RandomTime)
            {
                // Once cycling has lasted longer than RandomTime, full auto fight applies the
                // shown buff and draws a new RandomTime. Otherwise cycling just stops and the
                // waiting branch takes over.
                if (EntityMainRole.Instance.AutoFight == RoleConst.AUTO_FIGHT_STATE.AUTO_FULL)
                {
                    m_isFirstClick = !m_isFirstClick;
                    UseBuff();
                    RandomTime = UnityEngine.Random.Range(1, 6);
                }
                m_isRandFlag = false;
            }
        }
        else if (!m_isRandFlag && !m_isFirstClick && !m_isNeverClick)
        {
            // The lifetime runs first. When it expires, the cooldown is loaded from the current
            // buff's icon CD and the status effect is hidden.
            if (m_curBuffLifeTime > 0)
            {
                m_curBuffLifeTime -= dt;
                if (m_curBuffLifeTime <= 0)
                {
                    float buffIconCDTime = GetBuffIconCDTime(m_curBuffId);
                    m_buffSkillCDSub = buffIconCDTime;
                    m_buffSkillOriginCD = buffIconCDTime;
                    EntityMainRole.Instance.HideBuffStatusEffect(null, true);
                }
            }
            else
            {
                // Fill and text are computed before the decrement; for example, 3 s left of a 6 s
                // cooldown gives 0.5 and "3.0".
                float fillAmount = m_buffSkillCDSub / m_buffSkillOriginCD;
                string skillCDTextCPText = m_buffSkillCDSub.ToString("f1");
                if (m_buffSkillCDSub > 0)
                {
                    m_buffSkillCDSub -= dt;

                    UpdateInfo(4, true);

                }
                else
                {
                    // When the cooldown finishes, the slot restores the default icon and goes
                    // idle, or in full auto fight starts a new cycle at once.
                    m_buffSkillCDAdd = 0;
                    SetBuffSkillImage(false);
                    m_isNeverClick = true;
                    if (EntityMainRole.Instance.AutoFight == RoleConst.AUTO_FIGHT_STATE.AUTO_FULL)
                    {
                        m_isFirstClick = !m_isFirstClick;
                        StartRandBuff();
                        m_isNeverClick = false;
                    }
                    UpdateInfo(4, false);
                }

                // Slot 4 is written only when the cached fill or text has changed.
                if (!m_fSkillCDImageCP4FillAmount.Equals(fillAmount))
                {
                    m_fSkillCDImageCP4FillAmount = fillAmount;
                    m_SkillCDImageCP[4].fillAmount = m_fSkillCDImageCP4FillAmount;
                }

                if (!m_strSkillCDTextCPText.Equals(skillCDTextCPText))
                {
                    m_strSkillCDTextCPText = skillCDTextCPText;
                    m_SkillCDTextCP[4].text = m_strSkillCDTextCPText;
                }
            }
        }
        else if (!m_isRandFlag && m_isFirstClick)
        {
            // After cycling stopped with only one click, the shown buff is applied 3 s later.
            m_beginRandTimeCount += dt;
            if (m_beginRandTimeCount > 3)
            {
                m_isFirstClick = !m_isFirstClick;
                UseBuff();
                m_beginRandTimeCount = 0;
            }
        }
    }

    /// <summary>
    /// Makes buffId current and shows its icon; while m_isFirstClick is set, the matching status
    /// effect is also shown on the role.
    /// </summary>
    public void UpdateBuffImage(int buffId)
    {
        m_curBuffId = buffId;
        if (buffId == m_skillBuffVo.buffId1List[0])
        {
            SpriteManager.Instance.SetImage(m_SkillCPList[4], m_skillBuffVo.buffIcon1, false);
        }
        else if (buffId == m_skillBuffVo.buffId2List[0])
        {
            SpriteManager.Instance.SetImage(m_SkillCPList[4], m_skillBuffVo.buffIcon2, false);
        }
        else if (buffId == m_skillBuffVo.buffId3List[0])
        {
            SpriteManager.Instance.SetImage(m_SkillCPList[4], m_skillBuffVo.buffIcon3, false);
        }
        if (m_isFirstClick)
        {
            EntityMainRole.Instance.ShowBuffStatusEffect(buffId.ToString());
        }
    }

    /// <summary>
    /// Restores slot 4's default buff icon and hides the current buff's status effect.
    /// </summary>
    public void SetBuffSkillImage(bool hideFoot = true)
    {
        SpriteManager.Instance.SetImage(m_SkillCPList[4], m_buffSkillRoleVo.skillicon.ToString(), false);
        EntityMainRole.Instance.HideBuffStatusEffect(m_curBuffId.ToString(), hideFoot);
    }

    /// <summary>
    /// Maps a buff id to its lifetime by comparing it with the first id of each of the three lists.
    /// An unknown id gives 0, which sends RandBuff straight to the cooldown stage.
    /// </summary>
    private float GetBuffLifeTime(int buffId)
    {
        if (buffId == m_skillBuffVo.buffId1List[0])
        {
            return m_skillBuffVo.icon1LifeTime;
        }
        else if (buffId == m_skillBuffVo.buffId2List[0])
        {
            return m_skillBuffVo.icon2LifeTime;
        }
        else if (buffId == m_skillBuffVo.buffId3List[0])
        {
            return m_skillBuffVo.icon3LifeTime;
        }
        else
            return 0f;
    }

    /// <summary>
    /// Same lookup for the cooldown; an unknown id gives 0.
    /// </summary>
    private float GetBuffIconCDTime(int buffId)
    {
        if (buffId == m_skillBuffVo.buffId1List[0])
        {
            return m_skillBuffVo.icon1CD;
        }
        else if (buffId == m_skillBuffVo.buffId2List[0])
        {
            return m_skillBuffVo.icon2CD;
        }
        else if (buffId == m_skillBuffVo.buffId3List[0])
        {
            return m_skillBuffVo.icon3CD;
        }
        else
            return 0f;
    }

    /// <summary>
    /// Applies every buff in the list whose first entry matches, so one icon can grant several
    /// buffs.
    /// </summary>
    private void UseBuffList(int buffId)
    {
        if (buffId == m_skillBuffVo.buffId1List[0])
        {
            for (int i = 0; i < m_skillBuffVo.buffId1List.Count; i++)
            {
                EntityMainRole.Instance.RoleUseBuff(m_skillBuffVo.buffId1List[i], 0);
            }
        }
        else if (buffId == m_skillBuffVo.buffId2List[0])
        {
            for (int i = 0; i < m_skillBuffVo.buffId2List.Count; i++)
            {
                EntityMainRole.Instance.RoleUseBuff(m_skillBuffVo.buffId2List[i], 0);
            }
        }
        else if (buffId == m_skillBuffVo.buffId3List[0])
        {
            for (int i = 0; i < m_skillBuffVo.buffId3List.Count; i++)
            {
                EntityMainRole.Instance.RoleUseBuff(m_skillBuffVo.buffId3List[i], 0);
            }
        }
    }

    /// <summary>
    /// Stops cycling, hides the status effect with hideFoot false, applies the current buff's list
    /// and starts its lifetime.
    /// </summary>
    private void UseBuff()
    {
        m_isRandFlag = false;
        EntityMainRole.Instance.HideBuffStatusEffect(null, false);
        UseBuffList(m_curBuffId);
        m_curBuffLifeTime = GetBuffLifeTime(m_curBuffId);
    }

    /// <summary>
    /// Begins cycling from a random buff, since Random.Range(1, 4) gives 1, 2 or 3. Setting
    /// m_buffBeginTime to the interval makes the first RandBuff call rotate at once.
    /// </summary>
    private void StartRandBuff()
    {
        m_isRandFlag = true;
        m_buffSkillCDAdd = 0;
        m_buffBeginTime = m_buffRandInterval;
        int randNum = UnityEngine.Random.Range(1, 4);
        if (randNum == 1)
        {
            m_curBuffId = m_skillBuffVo.buffId1List[0];
        }
        else if (randNum == 2)
        {
            m_curBuffId = m_skillBuffVo.buffId2List[0];
        }
        else if (randNum == 3)
        {
            m_curBuffId = m_skillBuffVo.buffId3List[0];
        }


    }

    /// <summary>
    /// Ignored while riding, or while a buff is active or cooling. Otherwise the first call starts
    /// cycling and the next applies the shown buff, as m_isFirstClick flips each time.
    /// </summary>
    public void SimulateSkillBuffClick()
    {
        if (!EntityMainRole.Instance.isOnCarrier)
        {
            if (m_curBuffLifeTime <= 0 && m_buffSkillCDSub <= 0)
            {
                m_isNeverClick = false;
                m_isFirstClick = !m_isFirstClick;

                if (m_isFirstClick)
                {
                    StartRandBuff();
                }
                else
                {
                    UseBuff();
                }
            }
        }
    }

    /// <summary>
    /// Resets the buff slot first, because that restores the buff icon, and only then shows the
    /// carrier icon when boarding; slot visibility is refreshed last.
    /// </summary>
    public void OnUpdateCarrier(int carrierId, bool isUp = true)
    {
        ResetBuffInfo();
        if (isUp)
        {
            SpriteManager.GetInstance().SetImage(m_SkillCPList[4], DataEntry.roleModel.GetCarrierVo(carrierId).iconId.ToString());
        }
        UpdateBtnStatus();
    }

    /// <summary>
    /// Returns slot 4 to idle: clears its timers and flags, hides its cooldown overlay and restores
    /// the default icon with the foot effect hidden.
    /// </summary>
    public void ResetBuffInfo()
    {
        m_buffBeginTime = 0;
        m_buffSkillCDAdd = 0f;
        m_buffSkillCDSub = 0;
        m_isRandFlag = false;
        m_isFirstClick = false;
        m_isNeverClick = true;
        m_curBuffLifeTime = 0;
        UpdateInfo(4, false);
        SetBuffSkillImage();
    }
    #endregion

}
