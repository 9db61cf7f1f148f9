/*
 * Drives the battle weapon-switch button. On show it finds the button and its child icon and
 * heat-bar images, loads the held weapon's icon, and attaches an Updater to the button. Heat
 * events from GameDispatcher write a heat rate into both a bar's fillAmount and a mirror float.
 * The per-frame UpdateWeapon drains the primary mirror at the current weapon's cool-down speed
 * unless a pause event has arrived. Cool-down start and pause events only flip a flag that
 * UpdateWeapon reads, and a swap-complete event reloads the primary icon.
 */
using UnityEngine;
using UGUIExtend;
using UnityEngine.UI;
using Engine;
using Engine.Utility;

/// <summary>
/// 模块战斗--按钮切换武器界面
/// </summary>
public class BattleSwitchWeaponUI : BattleBaseUI
{
    private GameObject m_SwitchWeaponBtnObj;
    private Button m_SwitchWeaponBtn;
    private GameObject m_SwitchBarObj;
    private GameObject m_CurrentHeatBar;
    private Slider m_SwitchSlider;
    private Image m_primaryWeaponIconCP;        // 主武器： 小icon
    private Image m_secondaryWeaponIconCP;      // 副武器： 小icon
    private Image m_primaryWeaponIconHeatCP;    // 主武器： 小icon 过热条
    private Image m_secondaryWeaponIconHeatCP;  // 副武器： 小icon 过热条
    /// <summary>
    /// Mirrors of the two bars' fill values, kept so UpdateWeapon can decrement from the last event
    /// value; Image.fillAmount clamps to 0..1, these floats do not.
    /// </summary>
    private float m_fPrimaryWeaponIconHeatCP;
    private float m_fSecondaryWeaponIconHeatCP;

    private Image m_imgSwitchBtn;

    private Updater m_updater;

    /// <summary>
    /// Set by OnCoolDownPause and cleared by OnCoolDownStart; while true, UpdateWeapon leaves the
    /// primary heat untouched.
    /// </summary>
    private bool m_IsPrimaryCoolDownPause = false;
    /// <summary>
    /// Seconds accumulated by UpdateWeapon; once above 1 it re-enables a non-interactable switch
    /// button.
    /// </summary>
    private float m_fTimeSinceLastSwap = 0.0f;
    private readonly Color m_Point20Color = ColorUtil.HexToColor(0x00FFD8FF);
    private readonly Color m_Point50Color = ColorUtil.HexToColor(0xF2E62DFF);
    private readonly Color m_Point70Color = ColorUtil.HexToColor(0xC73030FF);


    #region 生命周期回调函数
    public override void Show(GameObject parentGameObj, string UIName)
    {
        base.Show(parentGameObj, UIName);
        // Init resolves the child images and sets the initial icon before the panel is made
        // visible.
        Init();
        SetActive(true);
    }

    public void Init()
    {
        m_SwitchWeaponBtnObj = m_gameObj.transform.FindChild("btnSwitchWeapon").gameObject;
        m_imgSwitchBtn = m_SwitchWeaponBtnObj.GetComponent<Image>();
        m_SwitchWeaponBtn = m_SwitchWeaponBtnObj.GetComponent<Button>();
        UGUIEventHandlerBase.AddListener(m_SwitchWeaponBtnObj, UGUIEventType.EU_POINTERCLICK, SwitchWeaponBtnCallBack);

        // A fresh Updater is added only when the button has none; its onUpdate drives UpdateWeapon
        // once AddListeners subscribes.
        if (m_SwitchWeaponBtnObj.GetComponent<Updater>() == null)
        {
            m_updater = m_SwitchWeaponBtnObj.AddComponent<Updater>() as Updater;
        }

        // primary weapon
        m_primaryWeaponIconCP = m_SwitchWeaponBtn.transform.FindChild("Image_zhuqianglankuang/Image").gameObject.GetComponent<Image>();
        m_secondaryWeaponIconCP = m_SwitchWeaponBtn.transform.FindChild("Image_fuqianglankuang/Image").gameObject.GetComponent<Image>();
        m_primaryWeaponIconHeatCP = m_SwitchWeaponBtn.transform.FindChild("Image_zhuqianghongkuang").gameObject.GetComponent<Image>();
        m_secondaryWeaponIconHeatCP = m_SwitchWeaponBtn.transform.FindChild("Image_fuqianghongkuang").gameObject.GetComponent<Image>();
        // Both bars and their mirrors start at 0, so no heat shows until the first heat event.
        m_fPrimaryWeaponIconHeatCP = m_primaryWeaponIconHeatCP.fillAmount = 0;
        m_fSecondaryWeaponIconHeatCP = m_secondaryWeaponIconHeatCP.fillAmount = 0;

        // Loads the icon of the weapon currently held, the same step that runs after each swap.
        OnWeaponSwapComplete();
    }
    public override void AddListeners()
    {
        base.AddListeners();
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_CHANGE, OnHeatChange);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_BAR_STATE, OnStateChange);
        GameDispatcher.AddEventListener(CSharpGameEvent.C2C_BATTLE_WEAPON_COOLDOWN_START, OnCoolDownStart);
        GameDispatcher.AddEventListener(CSharpGameEvent.C2C_BATTLE_WEAPON_COOLDOWN_PAUSE, OnCoolDownPause);
        GameDispatcher.AddEventListener(CSharpGameEvent.C2C_BATTLE_WEAPON_SWAP_COMPLETE, OnWeaponSwapComplete);
        // Heat decay and the swap cool-down run from the button's Updater rather than from Update;
        // RemoveListeners detaches the same handler.
        m_updater.onUpdate += UpdateWeapon;
    }
    public override void RemoveListeners()
    {
        base.RemoveListeners();
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_CHANGE, OnHeatChange);
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_BAR_STATE, OnStateChange);
        GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_BATTLE_WEAPON_COOLDOWN_START, OnCoolDownStart);
        GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_BATTLE_WEAPON_COOLDOWN_PAUSE, OnCoolDownPause);
        GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_BATTLE_WEAPON_SWAP_COMPLETE, OnWeaponSwapComplete);
        m_updater.onUpdate -= UpdateWeapon;
    }

    void OnHeatChange(object value)
    {
        WeaponHeatData heatData = (WeaponHeatData)value;
        // weaponType 0 is the primary weapon; every other value goes to the secondary bar.
        if (heatData.weaponType == 0)
        {
            // Writing the mirror float too makes UpdateWeapon continue cooling from this new
            // value.
            m_primaryWeaponIconHeatCP.fillAmount = m_fPrimaryWeaponIconHeatCP = heatData.heatRate;
        }
        else
        {
            m_secondaryWeaponIconHeatCP.fillAmount = m_fSecondaryWeaponIconHeatCP = heatData.heatRate;
        }
    }

    void OnStateChange(object value)
    {
        // Same write as OnHeatChange, but the bar is picked by the IsPrimary flag instead of a
        // type number.
        WeaponHeatInfo heatInfo = (WeaponHeatInfo)value;
        if (heatInfo.IsPrimary)
        {
            m_primaryWeaponIconHeatCP.fillAmount = m_fPrimaryWeaponIconHeatCP = heatInfo.CurrentHeatRate;
        }
        else
        {
            m_secondaryWeaponIconHeatCP.fillAmount = m_fSecondaryWeaponIconHeatCP = heatInfo.CurrentHeatRate;
        }
    }

    void OnCoolDownStart()
    {
        m_IsPrimaryCoolDownPause = false;
    }
    void OnCoolDownPause()
    {
        m_IsPrimaryCoolDownPause = true;
    }

    void OnWeaponSwapComplete()
    {
        // Only the primary icon is refreshed, from the weapon id the main role holds after the
        // swap, at size 160.
        int id = EntityMainRole.Instance.weaponId;
        WeaponVo vo = DataEntry.weaponModel.GetWeaponConfig(id);
        SpriteManager.Instance.SetImageWithSize(m_primaryWeaponIconCP, vo.iconId.ToString(), 160);
    }
    public override void Destroy()
    {
        base.Destroy();
    }
    public override void SetActive(bool isActive = true)
    {
        base.SetActive(isActive);
    }
    public override void Update()
    {
        base.Update();
    }
    #endregion 生命周期回调函数

    void UpdateWeapon(float dt)
    {
        // 自动冷却
        if (m_fPrimaryWeaponIconHeatCP >= 0 && !m_IsPrimaryCoolDownPause)
        {
            m_fPrimaryWeaponIconHeatCP -= EntityMainRole.Instance.CurrentWeaponHeat.CoolDownSpd * dt;
            m_primaryWeaponIconHeatCP.fillAmount = m_fPrimaryWeaponIconHeatCP;
        }

        // 切换武器CD
        m_fTimeSinceLastSwap += dt;
        // A disabled button is re-enabled once more than one accumulated second has passed.
        if (!m_SwitchWeaponBtn.interactable)
        {
            if (m_fTimeSinceLastSwap > 1.0f)
            {
                m_SwitchWeaponBtn.interactable = true;
            }
        }
    }

    void SwitchWeaponBtnCallBack(GameObject target, UnityEngine.EventSystems.BaseEventData data)
    {
    }
}
