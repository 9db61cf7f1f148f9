/*
 * Shows the main role's battle panel: a health bar with a current/max label, plus name, level and
 * a round head icon. Show finds the child widgets in Init before activating the panel, and Update
 * refreshes every field each frame from EntityMainRole and the role data. The HP event listener
 * runs the same HP refresh between frames. AddListeners and RemoveListeners register and remove
 * the same handlers, so the two stay paired.
 */
using System.Text;
using UnityEngine;
using DG.Tweening;
using Engine;
using UnityEngine.UI;
using Engine.Utility;

/// <summary>
/// 游戏战斗角色信息UI
/// </summary>
public class BattleRoleUI : BattleBaseUI
{
    //血条所在GameObject
    private GameObject m_HpBarObj;
    //血条组件
    private Slider m_HpSliderCP;
    //血条的值
    private Text m_HpSliderText;

    //玩家名称
    private Text m_RoleNameText;
    //玩家等级
    private Text m_RoleLvText;

    //头像图片所在GameObject
    private GameObject m_HeadIconObj;
    //头像图片遮照组件
    private Image m_HeadIconCP;

    public override void Show(GameObject parentGameObj, string UIName)
    {
        base.Show(parentGameObj, UIName);
        
        Init();

        SetActive();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        m_HpBarObj = m_gameObj.transform.Find("SliderHp").gameObject;
        m_HpSliderCP = m_HpBarObj.GetComponent<Slider>();  
        // The bar only displays health; turning off interaction stops the player from dragging it.
        m_HpSliderCP.interactable = false;
        m_HpSliderText = m_HpSliderCP.GetComponentInChildren<Text>();

        // Each path must exist under the panel root, since GetComponent is called directly on the
        // result of Find.
        m_RoleNameText = m_gameObj.transform.Find("Label_txtRoleName/normal").GetComponent<Text>();
        m_RoleLvText = m_gameObj.transform.Find("Label_txtRoleLv/normal").GetComponent<Text>();

        m_HeadIconObj = m_gameObj.transform.Find("headIcon").gameObject;
        m_HeadIconCP = m_HeadIconObj.GetComponent<Image>();
    }

    /// <summary>
    /// 添加监听函数  
    /// </summary>
    public override void AddListeners()
    {
        base.AddListeners();

        GameDispatcher.AddEventListener(CSharpGameEvent.C2C_BATTLE_UPDATE_ROLE_HP, OnUpdateRoleHp);
        GameDispatcher.AddEventListener<float, float>(CSharpGameEvent.C2C_UPDATA_MAINROLE_ARMOR, SetRoleArmor);
    }
    /// <summary>
    /// 移除监听函数
    /// </summary>
    public override void RemoveListeners()
    {
        base.RemoveListeners();

        GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_BATTLE_UPDATE_ROLE_HP, OnUpdateRoleHp);
        GameDispatcher.RemoveEventListener<float, float>(CSharpGameEvent.C2C_UPDATA_MAINROLE_ARMOR, SetRoleArmor);
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    /// <summary>
    /// 设置活动状态
    /// </summary>
    /// <param name="isActive"></param>
    public override void SetActive(bool isActive = true)
    {
        base.SetActive(isActive);
    }


    public override void Update()
    {
        base.Update();

        // Health is read every frame, so the bar stays current even without an HP event.
        OnUpdateRoleHp();

        SetRoleArmor(EntityMainRole.Instance.GetAttribute((int)enAttributeType.Armor),EntityMainRole.Instance.GetAttribute((int)enAttributeType.MaxArmor));

        // The sprite name is "headround" followed by the role's proto id; for example, proto id 3
        // gives "headround3".
        SpriteManager.Instance.SetImage(m_HeadIconCP, "headround" + DataEntry.roleModel.ProtoId);

        m_RoleNameText.text = DataEntry.roleModel.Name;
        m_RoleLvText.text = DataEntry.roleModel.Lv.ToString();
    }

    /// <summary>
    /// 更新角色Hp
    /// </summary>
    private void OnUpdateRoleHp()
    {
        int hp = EntityMainRole.Instance.GetAttributeAsInt((int)enAttributeType.Hp);
        int maxHp = EntityMainRole.Instance.GetAttributeAsInt((int)enAttributeType.MaxHp);
        SetRoleHp(hp, maxHp);
    }

    /// <summary>
    /// 设置角色Hp
    /// </summary>
    /// <param name="hp"></param>
    /// <param name="maxHp"></param>
    public void SetRoleHp(int hp, int maxHp)
    {
        // The fill is hp divided by maxHp; for example, hp 250 and maxHp 1000 give 0.25 and the
        // label "250/1000". maxHp must be positive, since 0 makes the factor float infinity.
        m_HpSliderCP.value = (float)hp * (1f / maxHp);

        StringBuilder showHpNumBuild = new StringBuilder();
        showHpNumBuild.Append(hp.ToString());
        showHpNumBuild.Append("/");
        showHpNumBuild.Append(maxHp.ToString());

        m_HpSliderText.text = showHpNumBuild.ToString();
    }

    /// <summary>
    /// 设置角色Armor
    /// </summary>
    /// <param name="armor"></param>
    /// <param name="maxArmor"></param>
    public void SetRoleArmor(float armor, float maxArmor)
    {
    }

    /// <summary>
    /// 更新角色Buff
    /// </summary>
    public void UpdateRoleBuff()
    {
    }

    /// <summary>
    /// 更新角色头像
    /// </summary>
    public void UpdateRoleHeadIcon()
    {
        // On a carrier the icon comes from the carrier's data entry; otherwise it is the same
        // round head icon that Update sets.
        if (EntityMainRole.Instance.isOnCarrier == true)
        {
            SpriteManager.Instance.SetImage(m_HeadIconCP, DataEntry.roleModel.GetCarrierVo(EntityMainRole.Instance.CarrierId).headIcon);
        }
        else
        {
            SpriteManager.Instance.SetImage(m_HeadIconCP, "headround" + DataEntry.roleModel.ProtoId);
        }
    }
}
