/*
 * Drives the heads-up display for a five-versus-five tower battle: it loads a UI bundle once,
 * caches its child widgets, and refreshes kill counts, minimap icons, tower markers, teammate
 * health rows and a kill banner from team data pushed into it. Load5V5UI must run first; its
 * download callback runs Init, which ends in SetActive(true) and so in StartUp, and StartUp sets
 * the scene and role id that the update methods read. Minimap icons and teammate rows are pooled
 * as children named by index or role id, so hiding the panel only deactivates and forgets them,
 * and later updates find them again by name. The kill banner hides itself through a lateUpdate
 * subscription on the global timer. BattleBaseUI is a separate base for sub-panels that attaches
 * listeners only when their active state changes.
 */
using Engine;
using System.Collections.Generic;
using TableTool;
using UnityEngine;
using UnityEngine.UI;

public class Battle5V5UI : Singleton<Battle5V5UI>
{
    /// <summary>
    /// Cached in Init and written by UpdateTime, which skips the write while this is still null.
    /// </summary>
    public GameObject gameTime = null;
    /// <summary>
    /// Time accumulated from lateUpdate deltas since the kill banner was shown; zero means no
    /// banner timer is subscribed.
    /// </summary>
    private float m_timeIndex = 0.0f;
    private Text m_ourKillNumText = null;
    private Text m_enemyKillNumText = null;
    /// <summary>
    /// Filled in StartUp; compared against member ids to order the local player's row first and
    /// choose its green bar.
    /// </summary>
    private int m_myRoleId;

    private GameObject m_parentNode = null;
    private GameObject m_rootNode = null;
    private GameObject m_panel = null;
    private GameObject m_myKDA = null;
    private GameObject m_chatEntrence = null;
    private GameObject m_miniMapIconList = null;
    private GameObject m_miniMapTowerList = null;
    private GameObject m_teamInfo = null;
    private GameObject m_killInfo = null;
    private GameObject m_carrierInfo = null;
    private GameObject m_targetInfo = null;
    private GameObject m_btnSetting = null;

    private Text m_myKillNumText = null;
    private Text m_myDeadNumText = null;
    private Text m_myAssistNumText = null;
    private Text m_killerNameText = null;
    private Text m_deathNameText = null;

    private GameObject[] m_teammateList = null;
    private GameObject m_teammateGrid = null;
    private GameObject m_teammateUnit = null;

    private GameObject m_carrierIcon = null;
    private GameObject m_sliderCarrierHp = null;

    private GameObject m_targetIcon = null;
    private GameObject m_sliderEnemyHp = null;

    private GameObject m_blueNexus = null;
    private GameObject m_redNexus = null;
    private GameObject m_blueTower = null;
    private GameObject m_redTower = null;
    private GameObject m_blueIcon = null;
    private GameObject m_redIcon = null;


    private Vector3 m_lastPosition = Vector3.zero;

    /// <summary>
    /// Red minimap icons keyed by member index within the team, not by role id.
    /// </summary>
    private Dictionary<int, GameObject> m_dicMapRedIcon = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> m_dicMapBlueIcon = new Dictionary<int, GameObject>();
    /// <summary>
    /// Teammate rows keyed by role id, unlike the minimap dictionaries.
    /// </summary>
    private Dictionary<int, GameObject> m_dicTeammate = new Dictionary<int, GameObject>();
    private Dictionary<int, Vector3> m_dicPosition = new Dictionary<int, Vector3>();
    private bool m_isFirst = false;
    /// <summary>
    /// Set in StartUp from the scene controller; every member lookup in the update methods goes
    /// through it, so those methods need StartUp to have run.
    /// </summary>
    private SceneTower5V5 m_currentScene = null;
    #region 回调
    /// <summary>
    /// Signature of the completion callback that CreatMiniMapIcon invokes.
    /// </summary>
    public delegate void CALLBACK(object param = null);
    #endregion

    #region 对外接口
    /// <summary> 加载副本UI </summary>
    public void Load5V5UI(bool isActive = true, CALLBACK callback = null)
    {
        // First call downloads the bundle and builds the UI in the download callback; later calls
        // only show or hide what is already loaded.
        if (m_rootNode == null)
        {
            m_isFirst = isActive;
            //无UI界面先加载
            ResourceManager.Instance.DownLoadBundle(URLConst.GetUI("UGUIFiveVSFiveBattlePanel"),
              delegate (object userData)
              {
                  m_rootNode = Engine.ResourceManager.GetGameObject(URLConst.GetUI("UGUIFiveVSFiveBattlePanel"));
                  if (m_rootNode != null)
                  {
                      // Init runs only inside the download callback, so no widget field is usable
                      // until the bundle has arrived.
                      Init();
                  }
                  else
                  {
                      UnityEngine.Debug.LogError("找不到5V5战斗UI");
                  }

              }, 500);
        }
        else
        {
            SetActive(isActive);
        }
    }

    private void Init()
    {

        // Parents to the UI canvas without keeping world position, so the prefab's local layout is
        // kept, and moves it last so it draws above earlier siblings.
        m_rootNode.transform.SetParent(GameTools.UICanvas.transform, false);
        m_rootNode.transform.SetAsLastSibling();
        // Every lookup below is by fixed child path, so renaming a node in the prefab breaks the
        // matching field.
        m_panel = m_rootNode.transform.FindChild("panel").gameObject;
        m_myKDA = m_panel.transform.FindChild("MyKDA").gameObject;
        m_btnSetting = m_myKDA.transform.FindChild("btnSetting").gameObject;
        m_chatEntrence = m_panel.transform.FindChild("ChatEntrence").gameObject;
        m_miniMapIconList = m_panel.transform.FindChild("MiniMapWrap/MiniMap/iconList").gameObject;
        m_miniMapTowerList = m_panel.transform.FindChild("MiniMapWrap/MiniMap/towerList").gameObject;
        m_teamInfo = m_panel.transform.FindChild("TeamInfo").gameObject;
        m_killInfo = m_panel.transform.FindChild("KillInfo").gameObject;
        m_carrierInfo = m_panel.transform.FindChild("CarrierInfo").gameObject;
        m_targetInfo = m_panel.transform.FindChild("TargetInfo").gameObject;
        gameTime = m_panel.transform.FindChild("gameTime").gameObject;
        m_ourKillNumText = m_panel.transform.FindChild("ourKillNum").GetComponent<Text>();
        m_enemyKillNumText = m_panel.transform.FindChild("enemyKillNum").GetComponent<Text>();

        m_myKillNumText = m_myKDA.transform.FindChild("myKillNum").GetComponent<Text>();
        m_myDeadNumText = m_myKDA.transform.FindChild("myDeadNum").GetComponent<Text>();
        m_myAssistNumText = m_myKDA.transform.FindChild("myAssistNum").GetComponent<Text>();



        m_teammateGrid = m_teamInfo.transform.FindChild("TeammateList/Grid").gameObject;
        // Teammate row template that UpdateTeammateInfo clones into the grid.
        m_teammateUnit = m_teammateGrid.transform.FindChild("temple").gameObject;

        m_killerNameText = m_killInfo.transform.FindChild("killerName").GetComponent<Text>();
        m_deathNameText = m_killInfo.transform.FindChild("deathName").GetComponent<Text>();

        // The nexus markers sit under MiniMap beside towerList, not inside it, so they never count
        // toward the tower list's child count.
        m_blueNexus = m_miniMapTowerList.transform.parent.transform.FindChild("blueNexus").gameObject;
        m_redNexus = m_miniMapTowerList.transform.parent.transform.FindChild("redNexus").gameObject;
        m_blueTower = m_miniMapTowerList.transform.FindChild("blueTower").gameObject;
        m_redTower = m_miniMapTowerList.transform.FindChild("redTower").gameObject;
        // These two templates are children of iconList, which is why CreatMiniMapIcon subtracts 2
        // from its child count.
        m_blueIcon = m_miniMapIconList.transform.FindChild("blueIcon").gameObject;
        m_redIcon = m_miniMapIconList.transform.FindChild("redIcon").gameObject;
        m_carrierIcon = m_carrierInfo.transform.FindChild("carrierIcon").gameObject;
        m_sliderCarrierHp = m_carrierInfo.transform.FindChild("sliderCarrierHp").gameObject;

        m_targetIcon = m_targetInfo.transform.FindChild("targetIcon").gameObject;
        m_sliderEnemyHp = m_targetInfo.transform.FindChild("sliderEnemyHp").gameObject;

        UGUIEventHandlerBase.AddListener(m_btnSetting, UGUIExtend.UGUIEventType.EU_POINTERCLICK, BackBtnCallBack);

        // Showing the panel here also runs StartUp, resetting the counters and picking up the
        // current scene.
        SetActive(true);

    }

    /// <summary>
    /// 设置副本UI
    /// </summary>
    /// <param name="isActivity">是否激活</param>
    public void SetActive(bool isActivity = false)
    {
        // Does nothing before the bundle has loaded.
        if (m_rootNode == null)
        {
            return;
        }
        if (isActivity)
        {
            StartUp();
        }
        else
        {
            // Hiding only deactivates pooled icons and rows and forgets them; the objects stay as
            // children, so later updates find them again by name instead of cloning.
            CleanAllChildren(m_dicTeammate);
            CleanAllChildren(m_dicMapRedIcon);
            CleanAllChildren(m_dicMapBlueIcon);

            m_dicTeammate.Clear();
            m_dicPosition.Clear();
            m_dicMapBlueIcon.Clear();
            m_dicMapRedIcon.Clear();
        }

        // Touches the root only when its state actually changes.
        if (m_rootNode.activeSelf != isActivity)
        {
            UtilsExtends.SetActiveExt(m_rootNode, isActivity);
        }
    }

    /// <summary>
    /// 每轮开始的UI信息初始化
    /// </summary>
    public void StartUp()
    {
        // Assist text is reset here but UpdateKDA never writes it, so it stays at zero for the
        // round.
        m_myKillNumText.text = "0";
        m_myDeadNumText.text = "0";
        m_myAssistNumText.text = "0";

        m_ourKillNumText.GetComponent<Text>().text = "0";
        m_enemyKillNumText.GetComponent<Text>().text = "0";

        m_currentScene = SceneController.Instance.CurrentScene as SceneTower5V5;
        m_myRoleId = DataEntry.roleModel.RoleId;
        // Hides any kill banner left over from the previous round.
        m_killInfo.SetActive(false);
    }

    /// <summary>
    /// 更新UI信息
    /// </summary>
    /// <param name="teamsData">队伍总信息</param>
    public void UpdateUIInfo(Tower5v5TeamData teamsData)
    {
        // Updates sent before the bundle has loaded are dropped.
        if (m_rootNode == null)
        {
            return;
        }
        // The blue team's kills always go to the "our" counter and any other camp goes to the
        // enemy counter, whatever camp the local player is in.
        switch (teamsData.camp)
        {
            case Tower5v5TeamType.BLUE://蓝队
                {
                    m_ourKillNumText.text = teamsData.kills.ToString();
                    InitTowerPos(teamsData.guardTowers);
                    // Captured by the lambda below; CreatMiniMapIcon calls it at once, so each
                    // member's position is updated during this call.
                    int[] members = teamsData.members;
                    //初始化创建小地图Icon
                    CreatMiniMapIcon(members.Length,
                        (object param) =>
                    {
                        for (int i = 0; i < members.Length; i++)
                        {
                            UpdateRolePos(i, members[i]);
                        }
                    });

                }
                break;
            default://红队
                {
                    m_enemyKillNumText.text = teamsData.kills.ToString();
                    InitTowerPos(teamsData.guardTowers);
                    int[] members = teamsData.members;
                    //初始化创建小地图Icon
                    CreatMiniMapIcon(members.Length,
                        (object param) =>
                    {
                        for (int i = 0; i < members.Length; i++)
                        {
                            UpdateRolePos(i, members[i]);
                        }
                    });
                }
                break;
        }


        // KDA and teammate rows are refreshed only from the data for the local player's own camp.
        if (teamsData.camp == EntityMainRole.Instance.camp)
        {
            UpdateKDA(m_myRoleId);
            for (int i = 0; i < teamsData.members.Length; i++)
            {
                UpdateTeammateInfo(i, teamsData.members[i]);
            }
        }
    }






    /// <summary>
    /// 更新角色位置信息
    /// </summary>
    private void UpdateRolePos(int index, int roleId)
    {
        // A member with no spawned player entity or no member data is skipped, leaving its icon
        // where it was.
        EntityPlayer role = EntityManager.GetInstance().GetEntity(roleId) as EntityPlayer;
        if (role == null)
        {
            return;
        }

        if (m_currentScene.GetMemberData(roleId) == null)
        {
            return;
        }

        int camp = m_currentScene.GetMemberData(roleId).camp;

        GameObject iconGameObj = null;
        // Icons are keyed by team index and named "b" or "r" plus that index, matching the names
        // CreatMiniMapIcon gives, so a premade icon is picked up before a new one is cloned.
        if (camp == Tower5v5TeamType.BLUE)
        {
            if (!m_dicMapBlueIcon.ContainsKey(index))
            {

                //如果子物体上已经存在初始化好的物体就直接用
                if (m_miniMapIconList.transform.FindChild("b" + index))
                {
                    iconGameObj = m_miniMapIconList.transform.FindChild("b" + index).gameObject;
                }
                else
                {
                    iconGameObj = UnityEngine.GameObject.Instantiate(m_blueIcon) as UnityEngine.GameObject;
                    iconGameObj.transform.SetParent(m_miniMapIconList.transform);
                    iconGameObj.name = "b" + index;
                    iconGameObj.transform.localScale = new Vector3(1, 1, 1);
                }
                m_dicMapBlueIcon.Add(index, iconGameObj);
                iconGameObj.SetActive(true);
            }
            // Whether it was just found or created, or already cached, the icon is read back from
            // the dictionary so both paths end with the same object.
            iconGameObj = m_dicMapBlueIcon[index];
        }
        else
        {
            if (!m_dicMapRedIcon.ContainsKey(index))
            {
                //如果子物体上已经存在初始化好的物体就直接用
                if (m_miniMapIconList.transform.FindChild("r" + index))
                {
                    iconGameObj = m_miniMapIconList.transform.FindChild("r" + index).gameObject;
                }
                else
                {
                    iconGameObj = UnityEngine.GameObject.Instantiate(m_redIcon) as UnityEngine.GameObject;
                    iconGameObj.transform.SetParent(m_miniMapIconList.transform);
                    iconGameObj.name = "r" + index;
                    iconGameObj.transform.localScale = new Vector3(1, 1, 1);
                }
                m_dicMapRedIcon.Add(index, iconGameObj);
                iconGameObj.SetActive(true);
            }
            iconGameObj = m_dicMapRedIcon[index];
        }

        RectTransform rect = iconGameObj.transform as RectTransform;
        iconGameObj.SetActive(true);
        // Maps world z to minimap x and world x to minimap y. For example, world x = 10 and z =
        // 100 give (100 × 2.6 − 210, −(10 × 2.5 + 92.5)) = (50, −117.5).
        rect.anchoredPosition = new Vector2(role.position.z * 2.6f - 210.0f, -(role.position.x * 2.5f + 92.5f));
    }

    private void InitTowerPos(List<int> guardTowers)
    {

        // towerList holds the two tower templates, so child count minus 2 is the number of tower
        // markers already placed. The method returns when that is at least twice this team's tower
        // count. With 3 towers and only the templates present, 6 ≤ 0 is false, so the markers are
        // built.
        if ((guardTowers.Count * 2) <= m_miniMapTowerList.transform.childCount - 2)
        {
            return;
        }
        GameObject towerGameObj;
        for (int i = 0; i < guardTowers.Count; i++)
        {
            int guardId = guardTowers[i];
            Entity5v5GuardTower data = EntityManager.GetInstance().GetEntity(guardId) as Entity5v5GuardTower;
            if (data.camp == Tower5v5TeamType.BLUE)
            {
                // Base towers reuse the single nexus marker for their camp; every other tower gets
                // a clone at 0.6 scale named by its entity id.
                if (data.towerType == (int)Tower5v5TowerType.Base)
                {
                    towerGameObj = m_blueNexus;
                }
                else
                {
                    towerGameObj = UnityEngine.GameObject.Instantiate(m_blueTower) as UnityEngine.GameObject;
                    towerGameObj.transform.SetParent(m_miniMapTowerList.transform);
                    towerGameObj.name = guardId.ToString();
                    towerGameObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }
            }
            else
            {
                if (data.towerType == (int)Tower5v5TowerType.Base)
                {
                    towerGameObj = m_redNexus;
                }
                else
                {
                    towerGameObj = UnityEngine.GameObject.Instantiate(m_redTower) as UnityEngine.GameObject;
                    towerGameObj.transform.SetParent(m_miniMapTowerList.transform);
                    towerGameObj.name = guardId.ToString();
                    towerGameObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }
            }
            towerGameObj.SetActive(true);

            RectTransform rect = (RectTransform)towerGameObj.transform;

            if (data.towerType == (int)Tower5v5TowerType.Base)
            {
                // Same mapping as the role icons, but with a 75 offset instead of 92.5, which
                // places the nexus 17.5 units higher on the minimap than a tower at the same world
                // position.
                rect.anchoredPosition = new Vector2(data.position.z * 2.6f - 210.0f, -(data.position.x * 2.5f + 75.0f));
            }
            else
            {
                rect.anchoredPosition = new Vector2(data.position.z * 2.6f - 210.0f, -(data.position.x * 2.5f + 92.5f));
            }

        }
    }

    /// <summary>
    /// 更新KDA信息
    /// </summary>
    private void UpdateKDA(int roleId)
    {
        // Only kills and deaths come from member data; each is skipped while the member has no
        // data.
        if (m_currentScene.GetMemberData(roleId) != null && m_myKillNumText != null)
            m_myKillNumText.text = m_currentScene.GetMemberData(roleId).killNum.ToString();
        if (m_currentScene.GetMemberData(roleId) != null && m_myDeadNumText != null)
            m_myDeadNumText.text = m_currentScene.GetMemberData(roleId).dieNum.ToString();
    }



    /// <summary>
    /// 更新队友信息
    /// </summary>
    private void UpdateTeammateInfo(int index, int roleId)
    {
        EntityPlayer role = EntityManager.GetInstance().GetEntity(roleId) as EntityPlayer;
        if (role == null)
        {
            return;
        }

        // Rows are keyed by role id, and an existing grid child named with that id is reused
        // before the template is cloned.
        GameObject teammateGameObj = null;

        //更新队友头像
        if (!m_dicTeammate.ContainsKey(roleId))
        {
            //如果子物体上已经存在初始化好的物体就直接用
            if (m_teammateGrid.transform.FindChild(roleId.ToString()))
            {
                teammateGameObj = m_teammateGrid.transform.FindChild(roleId.ToString()).gameObject;
            }
            else
            {
                teammateGameObj = UnityEngine.GameObject.Instantiate(m_teammateUnit) as UnityEngine.GameObject;
                teammateGameObj.transform.SetParent(m_teammateGrid.transform);
                teammateGameObj.name = roleId.ToString();
                teammateGameObj.transform.localScale = new Vector3(1, 1, 1);
            }

            //把自己替换为第一位
            if (roleId != m_myRoleId)
            {
                teammateGameObj.transform.SetAsLastSibling();
            }
            else
            {
                teammateGameObj.transform.SetAsFirstSibling();
            }
            Image iconImg = teammateGameObj.transform.FindChild("headIcon").GetComponent<Image>();
            // The head sprite name is "head" followed by the entity's ProtoId.
            SpriteManager.GetInstance().SetImage(iconImg, "head" + role.ProtoId);
            m_dicTeammate.Add(roleId, teammateGameObj);
            // Both bars start full when the row is first built.
            teammateGameObj.transform.FindChild("sliderGreenHp").GetComponent<Slider>().value = 1;
            teammateGameObj.transform.FindChild("sliderBlueHp").GetComponent<Slider>().value = 1;
        }
        teammateGameObj = m_dicTeammate[roleId];
        teammateGameObj.SetActive(true);

        GameObject hpBarObj;
        // The local player's row gets the green bar and is then deactivated, so only the other
        // teammates' rows stay visible; teammates use the blue bar.
        if (roleId == m_myRoleId)
        {
            hpBarObj = teammateGameObj.transform.FindChild("sliderGreenHp").gameObject;
            hpBarObj.SetActive(true);
            teammateGameObj.SetActive(false);
        }
        else
        {
            hpBarObj = teammateGameObj.transform.FindChild("sliderBlueHp").gameObject;
            hpBarObj.SetActive(true);
        }
        Slider sliderHp = hpBarObj.GetComponent<Slider>();
        GameObject deadSignObj = teammateGameObj.transform.FindChild("deadSign").gameObject;
        GameObject aliveSignObj = teammateGameObj.transform.FindChild("aliveSign").gameObject;

        //更新攻城车信息
        if (role.isOnCarrier)
        {
            m_carrierInfo.SetActive(true);
        }
        else
        {
            m_carrierInfo.SetActive(false);
        }

        // The health shown here comes from the Shield and MaxShield attributes. The ratio feeds
        // both this row's bar and the carrier slider; for example, 300 of 1200 gives 0.25.
        int hpValue = role.GetAttributeAsInt((int)eRoleAttr.Shield);
        int hpMaxValue = role.GetAttributeAsInt((int)eRoleAttr.MaxShield);
        m_sliderCarrierHp.GetComponent<Slider>().value = (float)hpValue / (float)hpMaxValue;
        sliderHp.value = (float)hpValue / (float)hpMaxValue;
        // A member counts as dead once the shield value reaches zero or below, which swaps the
        // alive sign for the dead sign.
        if (hpValue <= 0)
        {
            deadSignObj.SetActive(true);
            aliveSignObj.SetActive(false);
        }
        else
        {
            deadSignObj.SetActive(false);
            aliveSignObj.SetActive(true);
        }
    }
    /// <summary>
    /// 更新目标信息
    /// </summary>
    public void UpdateCarrierInfo()
    {
        m_targetIcon.GetComponent<Image>();
        m_sliderEnemyHp.GetComponent<Slider>();
    }

    /// <summary>
    /// 更新击杀信息
    /// </summary>
    /// <param name="info"></param>
    public void UpdateKillInfo(Proto_S2C_Robbase_Kill_change info)
    {
        // A new kill while the banner timer is running unsubscribes it and resets the elapsed
        // time, so the banner's display time restarts from this kill.
        if (m_timeIndex > 0)
        {
            StopTimer();
        }
        int killerId = info.roleId;
        int deadId = info.deadId;
        // A killer id of 0 shows no banner.
        if (killerId != 0)
        {
            if (m_currentScene.GetMemberData(killerId) != null)
            {
                m_killerNameText.GetComponent<Text>().text = m_currentScene.GetMemberData(killerId).roleName;
            }

            if (m_currentScene.GetMemberData(deadId) != null)
            {
                m_deathNameText.GetComponent<Text>().text = m_currentScene.GetMemberData(deadId).roleName;
            }
            // Blue-camp killers get green text and the victim red; in every other case, including
            // missing killer data, the colours are swapped.
            if (m_currentScene.GetMemberData(killerId) != null && m_currentScene.GetMemberData(killerId).camp == Tower5v5TeamType.BLUE)
            {
                m_killerNameText.GetComponent<Text>().color = new Color(81.0f / 255.0f, 227.0f / 255.0f, 15.0f / 255.0f);
                m_deathNameText.GetComponent<Text>().color = new Color(217.0f / 255.0f, 38.0f / 255.0f, 35.0f / 255.0f);
            }
            else
            {
                m_killerNameText.GetComponent<Text>().color = new Color(217.0f / 255.0f, 38.0f / 255.0f, 35.0f / 255.0f);
                m_deathNameText.GetComponent<Text>().color = new Color(81.0f / 255.0f, 227.0f / 255.0f, 15.0f / 255.0f);
            }
            // Subscribed on each shown kill; OnTimeUpdate removes the subscription again once the
            // banner times out.
            SingletonMonoBehaviour<GlobalTimer>.Instance.lateUpdate += OnTimeUpdate;
            m_killInfo.SetActive(true);
        }

    }
    /// <summary>
    /// Writes the given string unchanged into the game-time label; nothing happens before Init has
    /// found the label.
    /// </summary>
    public void UpdateTime(string time)
    {
        if (gameTime != null)
        {
            gameTime.GetComponent<Text>().text = time;
        }
    }

    #endregion
    #region 内部相关
    /// <summary>
    /// Unsubscribes and resets the elapsed time to zero, which UpdateKillInfo reads to decide
    /// whether a timer is running.
    /// </summary>
    private void StopTimer()
    {
        SingletonMonoBehaviour<GlobalTimer>.Instance.lateUpdate -= OnTimeUpdate;
        m_timeIndex = 0;
    }

    private void OnTimeUpdate(float dt)
    {
        m_timeIndex += dt;
        // The banner stays up until the summed frame deltas pass 4, then it hides and the
        // subscription ends.
        if (m_timeIndex > 4)
        {
            m_killInfo.SetActive(false);
            StopTimer();
        }
    }

    /// <summary>
    /// The settings button asks the Lua side to show a window, passing a fixed window id.
    /// </summary>
    private void BackBtnCallBack(GameObject target, UnityEngine.EventSystems.BaseEventData data)
    {

        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10076);
    }

    /// <summary>
    /// 5V5是否已经激活
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        // False both before the bundle has loaded and while the panel is hidden.
        if (m_rootNode != null && m_rootNode.activeSelf == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Only deactivates the stored objects; clearing the dictionary is left to the caller.
    /// </summary>
    private void CleanAllChildren(Dictionary<int, GameObject> dic)
    {
        if (dic.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> item in dic)
            {
                item.Value.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Pre-creates one red and one blue icon per member, named by index, unless the icon list,
    /// after excluding its two templates, already holds at least two icons per member. The callback
    /// then runs synchronously in both branches.
    /// </summary>
    private void CreatMiniMapIcon(int memberCount, CALLBACK back)
    {

        // With 5 members and only the templates present, 0 ≥ 10 is false, so 10 icons are cloned;
        // on the next call 10 ≥ 10 holds and nothing new is created.
        if ((m_miniMapIconList.transform.childCount - 2) >= memberCount * 2)
        {
            back(null);
        }
        else
        {
            for (int i = 0; i < memberCount; i++)
            {
                //初始化创建小地图Icon
                GameObject redIconObj = UnityEngine.GameObject.Instantiate(m_redIcon) as UnityEngine.GameObject;
                GameObject blueIconObj = UnityEngine.GameObject.Instantiate(m_blueIcon) as UnityEngine.GameObject;
                redIconObj.transform.SetParent(m_miniMapIconList.transform);
                blueIconObj.transform.SetParent(m_miniMapIconList.transform);
                redIconObj.name = "r" + i;
                blueIconObj.name = "b" + i;
                redIconObj.transform.localScale = new Vector3(1, 1, 1);
                blueIconObj.transform.localScale = new Vector3(1, 1, 1);

            }
            back(null);
        }


    }
    #endregion
}



/// <summary>
/// Base for sub-panels that wrap one named child object and attach or remove listeners as their
/// visibility changes.
/// </summary>
public class BattleBaseUI
{
    protected GameObject m_gameObj;
    protected bool m_isActive;

    public virtual void Show(GameObject parentGameObj, string UIName)
    {
        // Only locates the child by name and does not activate it; SetActive must be called to
        // show it and attach listeners.
        m_gameObj = parentGameObj.transform.FindChild(UIName).gameObject;
    }

    public virtual void Destroy()
    {
        m_gameObj.Destroy();
    }

    /// <summary>
    /// Listeners are added only when going from inactive to active and removed only on the reverse
    /// change, so repeated calls with the same value do not attach them twice. Before Show has
    /// found an object, nothing happens.
    /// </summary>
    public virtual void SetActive(bool isActive = true)
    {
        if (m_gameObj == null)
            return;
        m_gameObj.SetActiveExt(isActive);

        if (m_isActive != isActive && isActive)
        {
            AddListeners();
        }
        else if (m_isActive != isActive && !isActive)
        {
            RemoveListeners();
        }
        m_isActive = isActive;
    }

    /// <summary>
    /// Empty hook for subclasses, called by SetActive when the panel becomes active.
    /// </summary>
    public virtual void AddListeners()
    {
    }

    /// <summary>
    /// Empty hook for subclasses, called by SetActive when the panel becomes inactive.
    /// </summary>
    public virtual void RemoveListeners()
    {
    }

    /// <summary>
    /// Empty per-frame hook for subclasses.
    /// </summary>
    public virtual void Update()
    {
    }
}
