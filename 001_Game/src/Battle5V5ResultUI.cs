/*
 * Shows the end-of-match screen for a 5v5 tower battle as a lazily loaded singleton panel.
 * Load5V5UI downloads the prefab once, and Init caches its child nodes. SetActive(true) then
 * registers the input handlers through StartUp. UpdateUIInfo fills the reward page and then the
 * result page from a victory message, and InitTeamMember fills one team's rows. Tapping the reward
 * page switches to the result page, where the confirm button sends a leave-scene request. Hiding
 * the panel hides every team row recorded in the two dictionaries so the rows can be filled again
 * next time.
 */
using UnityEngine;
using Engine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Battle5V5ResultUI : Singleton<Battle5V5ResultUI>
{
    #region ui组件
    private float m_timeIndex = 0;
    private GameObject m_gameTime = null;
    private GameObject m_panel = null;
    private GameObject m_rootNode = null;
    private GameObject m_rewardPanel = null;
    private GameObject m_resultPanel = null;
    private GameObject m_rewardGrid = null;
    private GameObject m_rewardUnit = null;
    private GameObject m_rewardVictory = null;
    private GameObject m_rewardDefeat = null;
    private GameObject m_resultVictory = null;
    private GameObject m_resultDefeat = null;
    private GameObject m_btnConfirm = null;
    private GameObject m_blueGrid = null;
    private GameObject m_blueUnit = null;
    private GameObject m_redGrid = null;
    private GameObject m_redUnit = null;
    private GameObject m_enemyKillNum = null;
    private GameObject m_ourKillNum = null;
    private GameObject m_rewardDraw = null;
    private GameObject m_resultDraw = null;
    /// <summary>
    /// Becomes true only after the prefab was found and Init ran, so callbacks passed to Load5V5UI
    /// never receive a null root.
    /// </summary>
    private bool m_loadState = false;
    /// <summary>
    /// Cached in StartUp and compared in InitMemberUnit to mark the local player's row, so StartUp
    /// must run before team rows are filled.
    /// </summary>
    private int m_myRoleId;
    /// <summary>
    /// Maps a row index to the blue or red row filled at that index, so SetActive(false) can hide
    /// exactly those rows; keys repeat per index, so refilling overwrites rather than duplicates.
    /// </summary>
    private Dictionary<int, GameObject> m_dicBlueTeam = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> m_dicRedTeam = new Dictionary<int, GameObject>();
    /// <summary>
    /// Signature for load and row-creation callbacks; Load5V5UI passes the root node, while the
    /// row-creation methods call it with no argument.
    /// </summary>
    public delegate void CALLBACK(object param = null);
    #endregion

    /// <summary>
    /// 加载UI
    /// </summary>
    public void Load5V5UI(bool isActive = true, CALLBACK callback = null)
    {
        // On the first call the bundle is downloaded and everything else happens in the download
        // callback; if the prefab is not found, m_rootNode stays null and the next call downloads
        // again.
        if (m_rootNode == null)
        {
            ResourceManager.DownLoadCallBack load = (object userData) =>
            {
                m_rootNode = ResourceManager.GetGameObject(URLConst.GetUI("UGUIFiveVSFiveResultPanel"), false);
                if (m_rootNode != null)
                {
                    this.Init();
                    m_loadState = true;
                    // Runs after Init's own SetActive(true), so a request for a hidden panel still
                    // registers the listeners once and then hides the panel.
                    SetActive(isActive);
                }
                else
                {
                    Debug.LogError("找不到5V5结算UI");
                }
                if (null != callback && m_loadState)
                {
                    callback(m_rootNode);
                }
            };
            ResourceManager.Instance.DownLoadBundle(URLConst.GetUI("UGUIFiveVSFiveResultPanel"), load, 500);
            return;
        }

        // When already loaded, the callback runs before visibility changes, and it is skipped
        // entirely if an earlier load failed.
        if (null != callback && m_loadState)
        {
            callback(m_rootNode);
        }

        SetActive(isActive);
    }

    void Init()
    {
        // Passing false keeps the prefab's local layout instead of its world position, and moving
        // it to the last sibling makes it draw above the other canvas children.
        m_rootNode.transform.SetParent(GameTools.UICanvas.transform, false);
        m_rootNode.transform.SetAsLastSibling();

        // Every path below must exist in the prefab; FindChild returns null for a missing path,
        // and reading .gameObject on it throws, which aborts Init before m_loadState is set.
        m_panel = m_rootNode.transform.FindChild("panel").gameObject;
        m_rewardPanel = m_panel.transform.FindChild("RewardPanel").gameObject;
        m_resultPanel = m_panel.transform.FindChild("ResultPanel").gameObject;

        m_rewardGrid = m_rewardPanel.transform.FindChild("Reward/Grid").gameObject;
        // The template row stays inside the grid, so InitReward's hide loop also hides it, and
        // clones made from it start inactive until explicitly shown.
        m_rewardUnit = m_rewardPanel.transform.FindChild("Reward/Grid/temple").gameObject;
        m_rewardVictory = m_rewardPanel.transform.FindChild("Victory").gameObject;
        m_rewardDefeat = m_rewardPanel.transform.FindChild("Defeat").gameObject;
        m_rewardDraw = m_rewardPanel.transform.FindChild("Draw").gameObject;

        m_gameTime = m_resultPanel.transform.FindChild("time").gameObject;
        m_resultVictory = m_resultPanel.transform.FindChild("victory").gameObject;
        m_resultDefeat = m_resultPanel.transform.FindChild("defeat").gameObject;
        m_resultDraw = m_resultPanel.transform.FindChild("draw").gameObject;
        m_btnConfirm = m_resultPanel.transform.FindChild("btnConfirm").gameObject;
        m_blueGrid = m_resultPanel.transform.FindChild("BlueTeam/Grid").gameObject;
        m_blueUnit = m_blueGrid.transform.FindChild("temple").gameObject;
        m_redGrid = m_resultPanel.transform.FindChild("RedTeam/Grid").gameObject;
        m_redUnit = m_redGrid.transform.FindChild("temple").gameObject;
        m_ourKillNum = m_resultPanel.transform.FindChild("ourKillNum").gameObject;
        m_enemyKillNum = m_resultPanel.transform.FindChild("enemyKillNum").gameObject;
        SetActive(true);
    }

    /// <summary>
    /// 设置UI是否活动
    /// </summary>
    /// <param name="isActivity"></param>
    public void SetActive(bool isActivity = false)
    {
        // Calls made before the prefab has loaded are ignored rather than queued.
        if (m_rootNode == null)
            return;
        if (isActivity)
        {
            StartUp();
        }
        else
        {
            // Rows are only hidden, never destroyed, so later fills reuse the same row objects by
            // name.
            CleanAllChildren(m_dicBlueTeam);
            CleanAllChildren(m_dicRedTeam);

            m_dicBlueTeam.Clear();
            m_dicRedTeam.Clear();
        }

        // The root is toggled only when its state differs, but the branch above runs every time,
        // so each SetActive(true) re-registers the listeners.
        if (m_rootNode.activeSelf != isActivity)
        {
            m_rootNode.SetActiveExt(isActivity);
        }
    }

    /// <summary>
    /// 开启
    /// </summary>
    public void StartUp()
    {
        m_myRoleId = DataEntry.roleModel.RoleId;
        // Pointer-down anywhere on the reward page advances to the result page; the confirm button
        // lives on the result page.
        UGUIEventHandlerBase.AddSingleListener(m_rewardPanel, UGUIExtend.UGUIEventType.EU_POINTERDOWN, PanelCallBack);
        UGUIEventHandlerBase.AddSingleListener(m_btnConfirm, UGUIExtend.UGUIEventType.EU_POINTERDOWN, BtnConfirmCallBack);
    }

    /// <summary>
    /// 更新UI信息
    /// </summary>
    public void UpdateUIInfo(Proto_S2C_Robbase_Victory info)
    {
        if (m_rootNode == null)
        {
            return;
        }
        // Does nothing until the panel has loaded; otherwise it fills the reward page and, through
        // it, the result page.
        InitReward(info);
    }

    /// <summary>
    /// 是否在显示
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        if (m_rootNode != null && m_rootNode.activeSelf)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 初始化奖励
    /// </summary>
    /// <param name="info"></param>

    void InitReward(Proto_S2C_Robbase_Victory info)
    {
        if (m_rootNode == null)
        {
            return;
        }
        // Each update starts on the reward page, with the result page hidden until the player taps
        // through.
        m_rewardPanel.SetActive(true);
        m_resultPanel.SetActive(false);
        //1表示胜利 -1表示失败 其他为平局
        List<Proto_p_award_info> list = info.awards;
        if (info.isWin == 1)
        {
            m_rewardVictory.SetActive(true);
            m_rewardDefeat.SetActive(false);
            m_rewardDraw.SetActive(false);
        }
        else if (info.isWin == -1)
        {
            m_rewardVictory.SetActive(false);
            m_rewardDefeat.SetActive(true);
            m_rewardDraw.SetActive(false);
        }
        else
        {
            m_rewardVictory.SetActive(false);
            m_rewardDefeat.SetActive(false);
            m_rewardDraw.SetActive(true);
        }
        // Hides every existing entry, including the template, so rewards missing from this message
        // do not stay visible from a previous match.
        foreach (Transform child in m_rewardGrid.transform)
        {
            child.gameObject.SetActive(false);
        }
        for (int i = 0; i < list.Count; i++)
        {
            GameObject obj;
            // Entries are named by item id, so a reward seen before reuses its old object; if the
            // same id appears twice in the list, the later entry overwrites the earlier entry's
            // count in one slot.
            if (m_rewardGrid.transform.FindChild(list[i].itemProto.ToString()))
            {
                obj = m_rewardGrid.transform.FindChild(list[i].itemProto.ToString()).gameObject;
            }
            else
            {
                obj = UnityEngine.Object.Instantiate(m_rewardUnit) as GameObject;
            }
            obj.transform.SetParent(m_rewardGrid.transform);
            obj.transform.localScale = new Vector3(1, 1, 1);
            Image quality = obj.transform.FindChild("quality").GetComponent<Image>();
            Image icon = obj.transform.FindChild("icon").GetComponent<Image>();
            Text num = obj.transform.FindChild("num").GetComponent<Text>();
            obj.name = list[i].itemProto.ToString();
            num.text = list[i].itemCnt.ToString();
            // Ids below 100 use the id itself as the icon name with a fixed frame, for example id
            // 3 gives icon "3" and frame "quality_5"; other ids are looked up in the item model,
            // for example quality 4 gives frame "quality_4" and the icon name with "_80" appended.
            if (list[i].itemProto < 100)//小于100为货币类型，特殊处理
            {
                SpriteManager.GetInstance().SetImage(quality, "quality_5", false);
                SpriteManager.GetInstance().SetImage(icon, list[i].itemProto.ToString(), false);
            }
            else
            {
                Item itemvo = DataEntry.itemModel.GetItemVo(list[i].itemProto);
                SpriteManager.GetInstance().SetImage(quality, "quality_" + itemvo.quality, false);
                SpriteManager.GetInstance().SetImage(icon, itemvo.icon + "_80", false);
            }
            obj.SetActive(true);
        }
        // The result page is filled at the same time, even though it stays hidden until
        // PanelCallBack.
        InitResultInfo(info);
    }

    /// <summary>
    /// 初始化结果
    /// </summary>

    void InitResultInfo(Proto_S2C_Robbase_Victory info)
    {
        if (m_rootNode == null)
        {
            return;
        }
        if (info.isWin == 1)
        {
            m_resultVictory.SetActive(true);
            m_resultDefeat.SetActive(false);
            m_resultDraw.SetActive(false);
        }
        else if (info.isWin == -1)
        {
            m_resultVictory.SetActive(false);
            m_resultDefeat.SetActive(true);
            m_resultDraw.SetActive(false);
        }
        else
        {
            m_resultVictory.SetActive(false);
            m_resultDefeat.SetActive(false);
            m_resultDraw.SetActive(true);
        }
        // Copies the elapsed-time text from the in-battle UI singleton, so that instance and its
        // time object must still exist when results arrive.
        m_gameTime.GetComponent<Text>().text = Battle5V5UI.instance.gameTime.GetComponent<Text>().text;
    }
    /// <summary>
    /// 初始化队伍成员名字
    /// </summary>
    /// <param name="teamData"></param>
    public void InitTeamMember(Tower5v5TeamData teamData)
    {
        if (m_rootNode == null)
        {
            return;
        }
        int[] member = teamData.members;
        // Any camp other than BLUE is drawn on the red side with the enemy kill count; BLUE is
        // treated as our side.
        if (teamData.camp != Tower5v5TeamType.BLUE)
        {
            m_enemyKillNum.GetComponent<Text>().text = teamData.kills.ToString();

            int memberCount = member.Length;
            // Row creation runs synchronously and then calls back, so rows r0 to r(n-1) exist
            // before InitMemberUnit looks them up by index.
            CreatRedMemberUnit(memberCount, (param) =>
            {
                for (int i = 0; i < member.Length; i++)
                {
                    InitMemberUnit(i, member[i]);
                };
            });

        }
        else
        {
            m_ourKillNum.GetComponent<Text>().text = teamData.kills.ToString();
            int memberCount = member.Length;
            CreatBlueMemberUnit(memberCount, (param) =>
            {
                for (int i = 0; i < member.Length; i++)
                {
                    InitMemberUnit(i, member[i]);
                };
            });
        }

    }

    /// <summary>
    /// 初始化成员数据
    /// </summary>
    /// <param name="index"></param>
    /// <param name="roleId"></param>
    void InitMemberUnit(int index, int roleId)
    {
        // Members with no entity, or whose entity is not an EntityPlayer, are skipped, which
        // leaves their row hidden or showing old data.
        EntityPlayer entity = EntityManager.GetInstance().GetEntity(roleId) as EntityPlayer;
        if (entity == null)
            return;

        // Assumes the current scene is a SceneTower5V5; a different scene makes the cast null and
        // the next call throws.
        SceneTower5V5 scene = SceneController.Instance.CurrentScene as SceneTower5V5;

        if (scene.GetMemberData(roleId) != null)
        {
            int camp = scene.GetMemberData(roleId).camp;
            GameObject target;
            // The grid is chosen from the member's own camp data, while the row name uses the
            // index from the team's member array.
            if (camp == Tower5v5TeamType.BLUE)
            {
                target = m_blueGrid.transform.FindChild("b" + index).gameObject;
                // Recording the row lets SetActive(false) hide it later.
                m_dicBlueTeam[index] = target;
            }
            else
            {
                target = m_redGrid.transform.FindChild("r" + index).gameObject;
                m_dicRedTeam[index] = target;
            }


            GameObject isMe = target.transform.FindChild("isMe").gameObject;
            GameObject btnUp = target.transform.FindChild("btnUp").gameObject;

            GameObject btnDown = target.transform.FindChild("btnDown").gameObject;
            GameObject btnAddFrd = target.transform.FindChild("btnAddFrd").gameObject;
            if (entity.entityType != EntityType.NPC_ROBOT)
            {
                UGUIEventHandlerBase.AddSingleListener(btnAddFrd, UGUIExtend.UGUIEventType.EU_POINTERDOWN, (GameObject go, BaseEventData evt) => BtnAddFrdCallBack(roleId));
            }

            GameObject name = target.transform.FindChild("name").gameObject;
            GameObject level = target.transform.FindChild("level").gameObject;
            GameObject killNum = target.transform.FindChild("killNum").gameObject;
            GameObject deadNum = target.transform.FindChild("deadNum").gameObject;
            GameObject assistNum = target.transform.FindChild("assistNum").gameObject;
            Image headIcon = target.transform.FindChild("headIcon").GetComponent<Image>();

            // The portrait sprite name is "head" followed by the entity's proto id, for example
            // proto id 12 gives "head12".
            SpriteManager.GetInstance().SetImage(headIcon, "head" + entity.ProtoId, false);


            if (scene.GetMemberData(roleId) != null)
            {
                killNum.GetComponent<Text>().text = scene.GetMemberData(roleId).killNum.ToString();
                deadNum.GetComponent<Text>().text = scene.GetMemberData(roleId).dieNum.ToString();
                level.GetComponent<Text>().text = scene.GetMemberData(roleId).roleLv.ToString();
                name.GetComponent<Text>().text = scene.GetMemberData(roleId).roleName.ToString();
            }
            // The local player's row shows the self marker and never offers add-friend, whether or
            // not the entity is a robot.
            if (m_myRoleId == roleId)
            {
                isMe.SetActive(true);
                btnAddFrd.SetActive(false);
            }
            else
            {
                isMe.SetActive(false);
                btnAddFrd.SetActive(entity.entityType != EntityType.NPC_ROBOT);
            }

            target.SetActive(true);
        }
    }
    /// <summary>
    /// 界面切换回调
    /// </summary>
    /// <param name="target"></param>
    /// <param name="data"></param>

    void PanelCallBack(GameObject target, BaseEventData data)
    {
        // Swaps pages and nothing else; data was already filled in InitReward.
        m_rewardPanel.SetActive(false);
        m_resultPanel.SetActive(true);
    }
    /// <summary>
    /// 确认按钮回调
    /// </summary>
    /// <param name="target"></param>
    /// <param name="data"></param>
    void BtnConfirmCallBack(GameObject target, BaseEventData data)
    {
        // Only sends the leave request; the panel is not hidden here.
        ProtoRequest.ReqSceneOverLeave();
    }

    void BtnAddFrdCallBack(int roleId)
    {
        ProtoRequest.ReqAddFriend(roleId);
    }

    /// <summary>
    /// 清除所有子物体
    /// </summary>
    public void CleanAllChildren(Dictionary<int, GameObject> dic)
    {
        // Hides only rows recorded by InitMemberUnit; the template and unrecorded rows keep their
        // current state.
        if (dic.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> kv in dic)
            {
                kv.Value.SetActive(false);
            }
        }
    }

    void CreatRedMemberUnit(int memberCount, CALLBACK back)
    {
        // Creation is skipped when the child count minus 2 reaches twice the member count; for 5
        // members that needs at least 12 children, so a grid holding only the template (1 child)
        // goes on to the loop.
        if (m_redGrid.transform.childCount - 2 >= memberCount * 2)
        {
            back();
            return;
        }
        for (int j = 0; j < memberCount; j++)
        {
            // Only missing names are cloned, so repeated calls never create a second "r" row with
            // the same index.
            if (m_redGrid.transform.FindChild("r" + j))
            {
                continue;
            }
            else
            {
                GameObject obj = (UnityEngine.Object.Instantiate(m_redUnit) as GameObject);
                obj.transform.SetParent(m_redGrid.transform);
                obj.name = ("r" + j).ToString();
                obj.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        back();
    }

    void CreatBlueMemberUnit(int memberCount, CALLBACK back)
    {
        // Same threshold as the red grid: 5 members need at least 12 children before creation is
        // skipped.
        if (m_blueGrid.transform.childCount - 2 >= memberCount * 2)
        {
            back();
            return;
        }
        for (int j = 0; j < memberCount; j++)
        {
            // Existing "b" rows are kept, and clones start inactive because the template row is
            // inactive, until InitMemberUnit shows them.
            if (m_blueGrid.transform.FindChild("b" + j))
            {
                continue;
            }
            else
            {
                GameObject obj = (UnityEngine.Object.Instantiate(m_blueUnit) as GameObject);
                obj.transform.SetParent(m_blueGrid.transform);
                obj.name = ("b" + j).ToString();
                obj.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        back();
    }
}
