/*
 * Shows a 1v1 pre-battle panel with a name, level, health bar and head icon for the player and the
 * opponent, plus a five-cell countdown. The first load call downloads the UI bundle. The
 * completion callback then builds the panel, looks up its child widgets, and applies the
 * visibility that was requested before loading finished. Each time the panel is shown, StartUp
 * fills in the labels from DataEntry. An HP event from GameDispatcher refreshes both bars.
 * SendPvEPKResult reports a result by comparing the two bar values.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine;
using ProtoObject;
using System.Collections.Generic;
using System;

/// <summary>
/// 1v1备战界面
/// </summary>
public class Battle1v1RoleInfoUI : Singleton<Battle1v1RoleInfoUI>
{
    

    public delegate void CALLBACK(object param = null);

    private GameObject m_parentNode = null;
    private GameObject m_rootNode = null;

    ///左边角色节点
    private GameObject m_mineNode = null;
    private Text m_mineLabel_txtName = null;
    private Text m_mineLabel_txtLv = null;
    private Slider m_mineHp = null;
    private Image m_mineHeadIcon = null;

    ///右边角色节点
    private GameObject m_enemyNode = null;
    private Text m_enemyLabel_txtName = null;
    private Text m_enemyLabel_txtLv = null;
    private Slider m_enemyHp = null;
    private Image m_enemyHeadIcon = null;

    ///计时图条
    private Dictionary<int, Image> m_timeGrid = null;

    /// <summary>
    /// Scratch values reused in turn for the enemy and then the player inside UpdateHP.
    /// </summary>
    private int hp = 0;
    private int maxHp = 0;

    /// <summary>
    /// Keeps the visibility asked for while the bundle is still downloading, so Init can apply it
    /// once the panel exists.
    /// </summary>
    private bool m_DefaultState = false;


    public Battle1v1RoleInfoUI()
    {
        m_timeGrid = new Dictionary<int, Image>();
    }

    /// <summary>
    /// 加载1v1战斗界面
    /// </summary>
    /// <param name="isActive">窗口开启标识</param>
    /// <param name="callback">窗口关闭回调，一般为窗口先本身实列化时赋值(this)</param>
    public void loadBattle1v1RoleInfoUI(bool isActive = true, CALLBACK callback = null)
    {
        // Until the bundle has loaded there is no root node, so the request is remembered and a
        // download is started; later calls only toggle visibility.
        if (null == m_rootNode)
        {
            m_DefaultState = isActive;

            //下载
            string url = URLConst.GetUI("UGUIOneVsOneRoleUI");
            // LoadUIComplete runs when the download finishes and creates the panel from the same
            // UI key.
            ResourceManager.Instance.DownLoadBundle(url, new ResourceManager.DownLoadCallBack(LoadUIComplete), 500);

        }
        else
        {
            SetActive(isActive);
        }

    }

    private void LoadUIComplete(System.Object userData)
    {
        m_rootNode = ResourceManager.GetGameObject(URLConst.GetUI("UGUIOneVsOneRoleUI"), false);
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Parenting to the UI canvas and moving to the last sibling makes the panel draw above UI
        // elements that are already on the canvas.
        m_rootNode.transform.SetParent(GameTools.UICanvas.transform, false);
        m_rootNode.transform.SetAsLastSibling();



        m_parentNode = m_rootNode.transform.FindChild("parentNode").gameObject;

        m_mineNode = m_parentNode.transform.FindChild("MineNode").gameObject;
        m_enemyNode = m_parentNode.transform.FindChild("EnemyNode").gameObject;

        m_mineLabel_txtName = m_mineNode.transform.FindChild("Label_txtName/normal").GetComponent<Text>();
        m_mineLabel_txtLv = m_mineNode.transform.FindChild("Label_txtLv/normal").GetComponent<Text>();
        m_mineHp = m_mineNode.transform.FindChild("MineSlider").GetComponent<Slider>();
        m_mineHeadIcon = m_mineNode.transform.FindChild("headImage").GetComponent<Image>();

        m_enemyLabel_txtName = m_enemyNode.transform.FindChild("Label_txtName/normal").GetComponent<Text>();
        m_enemyLabel_txtLv = m_enemyNode.transform.FindChild("Label_txtLv/normal").GetComponent<Text>();
        m_enemyHp = m_enemyNode.transform.FindChild("EnemySlider").GetComponent<Slider>();
        m_enemyHeadIcon = m_enemyNode.transform.FindChild("headImage").GetComponent<Image>();

        // The cells are keyed 1 to 5 so that the character position in UpdateLifeTime can be used
        // directly as the key.
        for (int index = 1; index < 6; index++)
        {
            m_timeGrid[index] = m_parentNode.transform.FindChild("TimeGrid/" + index).GetComponent<Image>();
        }


        // Head icons are set only here, once per created panel; StartUp refreshes text and bars
        // but not these images.
        SpriteManager.GetInstance().SetImage(m_mineHeadIcon, "headround" + DataEntry.roleModel.ProtoId);
        SpriteManager.GetInstance().SetImage(m_enemyHeadIcon, "headround" + DataEntry.battleTypeModel.PvpRetRoleInfo.roleBriefInfo.roleProto);



        // If the stored state is true, SetActive also calls StartUp, so the labels are filled
        // before the panel first appears.
        SetActive(m_DefaultState);

        // From here on, every HP event updates the bars through UpdateHP.
        AddListener();


    }

    /// <summary>
    /// 启动,每次UI显示时调用
    /// </summary>
    public void StartUp()
    {
        m_enemyLabel_txtName.text = DataEntry.battleTypeModel.PvpRetRoleInfo.roleBriefInfo.roleName;
        m_enemyLabel_txtLv.text = DataEntry.battleTypeModel.PvpRetRoleInfo.roleBriefInfo.lv.ToString();
        // Both bars start full each time the panel is shown; UpdateHP later overwrites them with
        // real ratios.
        m_enemyHp.value = 1;

        m_mineLabel_txtName.text = DataEntry.roleModel.Name;
        m_mineLabel_txtLv.text = DataEntry.roleModel.Lv.ToString();
        m_mineHp.value = 1;

        // The placeholder string has five characters, so it covers every cell of the countdown.
        UpdateLifeTime("88:88");
    }

    private void AddListener()
    {
        GameDispatcher.AddEventListener(CSharpGameEvent.C2C_PVP_1V1_PLAYER_HP, UpdateHP);
    }

    private void RemoveListener()
    {
        GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_PVP_1V1_PLAYER_HP, UpdateHP);
    }

    private void UpdateHP()
    {
        // The opponent entity is looked up by the role id stored in the PvP info. Attribute 2 is
        // read as current HP and attribute 1 as maximum HP.
        EntityPlayer entity = EntityManager.GetInstance().GetEntity(DataEntry.battleTypeModel.PvpRetRoleInfo.roleBriefInfo.roleId) as EntityPlayer;
        hp = entity.GetAttributeAsInt(2);
        maxHp = entity.GetAttributeAsInt(1);
        // Float division gives a ratio for the slider, for example 300 of 1200 gives 0.25.
        m_enemyHp.value = (float)((float)hp / (float)maxHp);

        hp = EntityMainRole.Instance.GetAttributeAsInt(2);
        maxHp = EntityMainRole.Instance.GetAttributeAsInt(1);
        m_mineHp.value = (float)((float)hp / (float)maxHp);
    }

    /// <summary>
    /// 更新剩余时间
    /// </summary>
    /// <param name="time"></param>
    public void UpdateLifeTime(string time)
    {
        if (null == m_rootNode) return;
        // Expects exactly five characters laid out like "mm:ss". Position 3 is always drawn as the
        // separator sprite, whatever character sits there. Each other position picks the sprite
        // "time" plus that character.
        char[] ch = time.ToCharArray();
        for (int i = 1; i <= ch.Length; i++)
        {
            if (3 == i)
            {
                SpriteManager.GetInstance().SetImage(m_timeGrid[i], "timediandian");
            }
            else
            {
                SpriteManager.GetInstance().SetImage(m_timeGrid[i], "time" + ch[(i - 1)]);
            }
        }
    }
    /// <summary>
    /// 胜利失败判断
    /// </summary>
    public void SendPvEPKResult()
    {
        // Only the displayed bar values are compared, and only a strictly higher own value counts
        // as a win; equal bars, such as 0.6 against 0.6, send 0.
        if (m_mineHp.value > m_enemyHp.value)
        {
            ProtoRequest.ReqPvEPKResult(1);
        }
        else
        {
            ProtoRequest.ReqPvEPKResult(0);
        }
    }


    public void SetActive(bool isActivity = false)
    {
        // Calls made before the bundle has loaded are ignored here; loadBattle1v1RoleInfoUI keeps
        // the request in m_DefaultState instead.
        if (null == m_rootNode) return;

        if (isActivity)
        {
            // Labels are refreshed on every show request, even if the panel is already visible.
            StartUp();
        }
        // The active state is changed only when it differs from the current one.
        if (m_rootNode.activeSelf != isActivity)
        {
            UtilsExtends.SetActiveExt(m_rootNode, isActivity);
        }
    }

    public bool IsActive()
    {
        if (null != m_rootNode && true == m_rootNode.activeSelf)
        {
            return true;
        }
        return false;
    }
}
