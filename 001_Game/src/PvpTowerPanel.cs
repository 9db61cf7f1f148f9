/*
 * Shows the tower PvP score panel: Show downloads the UI bundle and, in the download callback,
 * parents the panel under the UI canvas and caches three digit images per team, the tower count
 * text and the progress bar. Refresh redraws both scores and tower counts with the local player's
 * team always on the TeamA side, and OpenPvpTowerDetailPanel sends Lua the member lists in the
 * same own-team-first order. Destruct destroys the cached objects and clears the lists so the
 * panel can be loaded again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Engine;
using Lua;

public class PvpTowerPanel : Singleton<PvpTowerPanel>
{
    /// <summary>
    /// Force ids passed to GetTowerNumber; in Refresh, ForceA goes with TeamA and ForceB with
    /// TeamB.
    /// </summary>
    private const int ForceA = 11;
    private const int ForceB = 12;

    private GameObject m_PvpPanel;

    /// <summary>
    /// Digit images in units-first order: index 0 shows the last digit of the score.
    /// </summary>
    private List<Image> m_TeamAList;
    private List<Image> m_TeamBList;

    private Text m_Text;

    private GameObject parentObj = null;
    private GameObject TeamAObject = null;
    private GameObject TeamBObject = null;
    private GameObject TextParent = null;

    public PvpTowerPanel()
    {
        m_TeamAList = new List<Image>();
        m_TeamBList = new List<Image>();
    }

    private void LoadModuleRes(string uiPath)
    {

        string[] uiRes =
		{
			uiPath
		};

        // Runs when the bundle is ready, so everything GetViewComponent caches exists only after
        // this callback; before that the lists are empty and m_Text is null.
        ResourceManager.DownLoadCallBack downLoadCB = (obj) =>
        {
            m_PvpPanel = ResourceManager.GetGameObject(uiPath);

            m_PvpPanel.transform.SetParentExt(GameTools.UICanvas.transform);
            GetViewComponent();
        };

        ResourceManager.Instance.DownLoadBundles(uiRes, downLoadCB, 500, null);
    }

    /// <summary>
    /// Appends to the team lists rather than replacing them, so each team holds three images only
    /// if this runs once per Destruct.
    /// </summary>
    private void GetViewComponent()
    {
        parentObj = m_PvpPanel.transform.FindChild("ContainerIntegral").gameObject;
        TeamAObject = parentObj.transform.FindChild("TeamA").gameObject;

        //加载队伍分数显示组件
        Image teamA_image1 = TeamAObject.transform.FindChild("Image_jifen_0").GetComponent<Image>();
        Image teamA_image2 = TeamAObject.transform.FindChild("Image_jifen_1").GetComponent<Image>();
        Image teamA_image3 = TeamAObject.transform.FindChild("Image_jifen_2").GetComponent<Image>();

        m_TeamAList.Add(teamA_image1);
        m_TeamAList.Add(teamA_image2);
        m_TeamAList.Add(teamA_image3);

        TeamBObject = parentObj.transform.FindChild("TeamB").gameObject;
        Image teamB_image1 = TeamBObject.transform.FindChild("Image_jifen_0").GetComponent<Image>();
        Image teamB_image2 = TeamBObject.transform.FindChild("Image_jifen_1").GetComponent<Image>();
        Image teamB_image3 = TeamBObject.transform.FindChild("Image_jifen_2").GetComponent<Image>();

        m_TeamBList.Add(teamB_image1);
        m_TeamBList.Add(teamB_image2);
        m_TeamBList.Add(teamB_image3);

        TextParent = m_PvpPanel.transform.FindChild("ScaleliaotianBG").gameObject;
        //加载守塔　和　攻塔状态组件
        m_Text = TextParent.transform.FindChild("Text").GetComponent<Text>();

        //占塔读条
        CommonProgressBar.Init(m_PvpPanel.transform.FindChild("ProgressBar").gameObject);

    }
    public void Show()
    {
        // AddEvent runs right after the download is requested, not after it completes.
        LoadModuleRes(URLConst.GetUI("UGUIPvpPanel"));
        AddEvent();
    }
    /// <summary>
    /// 更新分数跟战斗状态
    /// </summary>
    public void Refresh()
    {

        // Resetting first zeroes the images a shorter score leaves untouched: after 125, a score
        // of 7 would otherwise keep the 2 and the 1 in images 1 and 2.
        ResetScore(m_TeamAList);
        ResetScore(m_TeamBList);

        // Whichever team the local role is on is drawn in the TeamA images and put first in the
        // tower text.
        bool flag = DataEntry.towerModel.isTeamA(DataEntry.roleModel.RoleId);
        if (flag)
        {
            int scoreA = DataEntry.towerModel.TeamA.score;
            ShowScore(scoreA, m_TeamAList);
            int scoreB = DataEntry.towerModel.TeamB.score;
            ShowScore(scoreB, m_TeamBList);
            if (m_Text != null)
            {
                m_Text.text = DataEntry.towerModel.GetTowerNumber(ForceA) + "    :    " + DataEntry.towerModel.GetTowerNumber(ForceB);
            }
        }
        else
        {
            int scoreB = DataEntry.towerModel.TeamB.score;
            ShowScore(scoreB, m_TeamAList);
            int scoreA = DataEntry.towerModel.TeamA.score;
            ShowScore(scoreA, m_TeamBList);
            if (m_Text != null)
            {
                m_Text.text = DataEntry.towerModel.GetTowerNumber(ForceB) + "    :    " + DataEntry.towerModel.GetTowerNumber(ForceA);
            }
        }
    }
    /// <summary>
    /// Walks the score's digits from last to first, so 125 puts 5 in image 0, 2 in image 1 and 1 in
    /// image 2; digits beyond the image count, such as the leading 1 of 1250, are dropped.
    /// </summary>
    private void ShowScore(int number, List<Image> imageList)
    {
        string str = number.ToString();
        int index = -1;
        for (int i = str.Length - 1; i >= 0; i--)
        {
            index++;
            if (index < imageList.Count)
            {
                SpriteManager.Instance.SetImage(imageList[index],"jifen" + str[i]);
            }
        }
    }

    private void ResetScore(List<Image> imageList)
    {
        for (int i = 0; i < imageList.Count; i++)
        {
            SpriteManager.Instance.SetImage(imageList[i], "jifen" + 0);
        }
    }
    /// <summary>
    /// 打开pvp塔二级页面
    /// </summary>
    public void OpenPvpTowerDetailPanel(int method)
    {
        TowerEventParam param = new TowerEventParam();
        param.MainRoleId = DataEntry.roleModel.RoleId;
        param.Method = method;
        param.isOpen = true;

        // The local role's own team goes in ListA, mirroring Refresh.
        bool flag = DataEntry.towerModel.isTeamA(DataEntry.roleModel.RoleId);
        if (flag)
        {
            param.ListA = DataEntry.towerModel.SortList(DataEntry.towerModel.TeamA.memberList);
            param.ListB = DataEntry.towerModel.SortList(DataEntry.towerModel.TeamB.memberList);
        }
        else
        {
            param.ListA = DataEntry.towerModel.SortList(DataEntry.towerModel.TeamB.memberList);
            param.ListB = DataEntry.towerModel.SortList(DataEntry.towerModel.TeamA.memberList);
        }

        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10058, param);

        // method 1 also hides the come-back button on the battle panel.
        if (method == 1)
        {
            BattlePanelView.Instance.SwitchComeBackBtn(false);
        }
    }
    public void AddEvent()
    {
    }
    public void RemoveEvent()
    {
    }

    public void Destruct()
    {
        // Destroys the digit images, then the containers and the panel, nulling each field; the
        // lists are cleared but kept, so a later Show can fill them again.
        if (m_TeamAList != null)
        {
            for (int i = 0; i < m_TeamAList.Count; i++)
            {
                GameObjectExt.Destroy(m_TeamAList[i]);
                m_TeamAList[i] = null;
            }
            m_TeamAList.Clear();
        }

        if (m_TeamBList != null)
        {
            for (int i = 0; i < m_TeamBList.Count; i++)
            {
                GameObjectExt.Destroy(m_TeamBList[i]);
                m_TeamBList[i] = null;
            }
            m_TeamBList.Clear();
        }

        if(parentObj != null)
        {
            GameObjectExt.Destroy(parentObj);
            parentObj = null;
        }

        if(TeamAObject != null)
        {
            GameObjectExt.Destroy(TeamAObject);
            TeamAObject = null;
        }

        if (TeamBObject != null)
        {
            GameObjectExt.Destroy(TeamBObject);
            TeamBObject = null;
        }

        if (TextParent != null)
        {
            GameObjectExt.Destroy(TextParent);
            TextParent = null;
        }

        if (m_PvpPanel != null)
        {
            GameObjectExt.Destroy(m_PvpPanel);
            m_PvpPanel = null;
        }
    }
}
