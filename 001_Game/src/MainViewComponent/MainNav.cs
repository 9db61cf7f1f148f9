/*
 * Drives the main-screen navigation bar. Init must run first: it finds the buttons under
 * MainNavLayout/Grid in the given root, wires their click handlers and hides four of the entries;
 * SetActive then shows or hides the root. Most handlers ask the Lua side to open a window by
 * sending C2L_WINDOW_EVENT_SHOW_WINDOW with a ModuleType and optional parameters through
 * GameDispatcher. OnConfirm handles paid revival in place, checked against the scene's revive
 * limit and the player's diamonds. OnCancle gives up and shows a lost result.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Engine;

namespace MainViewComponent
{
    public class MainNav
    {
        private readonly float m_fMoveDistance = 3f;//主界面真人导航力移动距离
        private GameObject m_kMainNavRoot;

        private RectTransform m_kMainNavRootTrans;
        private float m_fLayoutOriginX;
        private float m_fHideBtnOriginX;//隐藏的初始化位置
        private Button m_btnSkill;
        private Button m_btnFriend;
        private Button m_btnRobot;
        private Button m_btnBackpack;
        private Button m_btnGuild;
        private Button m_btnMail;
        private Button m_btnSystem;

        private GameObject m_kBtnShow;
        private Button m_btnShow;

        private GameObject m_kBtnHide;
        private Button m_btnHide;

        private RectTransform m_kLayOutTrans;
        private bool m_bIsHidding = false;

        public void Init(GameObject mainNavRoot)
        {
            m_kMainNavRoot = mainNavRoot;

            m_kMainNavRootTrans = mainNavRoot.GetComponent<RectTransform>();
            m_kLayOutTrans = mainNavRoot.transform.FindChild("MainNavLayout") as RectTransform;
            // Every named child must exist, or Init throws a NullReferenceException.
            Transform gridTrans = mainNavRoot.transform.FindChild("MainNavLayout").FindChild("Grid");

            m_btnSkill = gridTrans.FindChild("Skill").GetComponentInChildren<Button>();
            m_btnFriend = gridTrans.FindChild("Friend").GetComponentInChildren<Button>();
            m_btnRobot = gridTrans.FindChild("Robot").GetComponentInChildren<Button>();
            m_btnBackpack = gridTrans.FindChild("Backpack").GetComponentInChildren<Button>();
            m_btnGuild = gridTrans.FindChild("Guild").GetComponentInChildren<Button>();
            m_btnMail = gridTrans.FindChild("Mail").GetComponentInChildren<Button>();
            m_btnSystem = gridTrans.FindChild("System").GetComponentInChildren<Button>();

            m_btnSkill.onClick.AddListener(OnSkillClick);
            m_btnFriend.onClick.AddListener(OnFriendClick);
            m_btnRobot.onClick.AddListener(OnRobotClick);
            m_btnBackpack.onClick.AddListener(OnBackpackClick);
            m_btnGuild.onClick.AddListener(OnGuildClick);
            m_btnMail.onClick.AddListener(OnMailClick);
            m_btnSystem.onClick.AddListener(OnSystemClick);
            // Hides the parent of the Skill, Robot, Guild and Mail buttons, and their listeners
            // stay attached.
            m_btnSkill.gameObject.transform.parent.gameObject.SetActive(false);
            m_btnRobot.gameObject.transform.parent.gameObject.SetActive(false);
            m_btnGuild.gameObject.transform.parent.gameObject.SetActive(false);
            m_btnMail.gameObject.transform.parent.gameObject.SetActive(false);
        }

        public void StartUp()
        {
        }

        public void Clear()
        {
        }

        public void SetActive(bool value)
        {
            if (value)
            {
                StartUp();
            }
            else
            {
                Clear();
            }
            // Needs Init first, since m_kMainNavRoot is set only there.
            m_kMainNavRoot.SetActive(value);
        }

        private void OnShow()
        {
            if (m_bIsHidding)
            {
                m_bIsHidding = false;
                m_kLayOutTrans.DOMoveX(m_fLayoutOriginX,1f);
                m_kBtnHide.transform.DOMoveX(m_fHideBtnOriginX,1f);
            }
        }
        private void OnShowComplete()
        {
        }
        private void OnHide()
        {
            if (!m_bIsHidding)
            {
                m_bIsHidding = true;
                //注意图层关系
                float fMoveX = m_fLayoutOriginX + m_fMoveDistance;
                float fHideMoveX = m_fHideBtnOriginX + m_fMoveDistance;
                m_kLayOutTrans.DOMoveX(fMoveX, 1f);
                m_kBtnHide.transform.DOMoveX(fHideMoveX, 1f);
            }
        }

        private void OnHideComplete()
        {
        }

        //打开强化面板
        private void OnSkillClick()
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ModuleType.EQUIP_CULTIVATION_PANEL,null);
        }

        private void OnFriendClick()
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ModuleType.FRDCOM_PANEL, null);
        }

		//爆炸动画测试
        private void OnRobotClick()
        {
			// Plays the main role's death animation directly, without opening a window.
			EntityMainRole.Instance.AniDie();
        }

        private void OnBackpackClick()
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ModuleType.BAG_PANEL, null);
        }

        private void OnGuildClick()
        {
        }

        private void OnConfirm(object obj)
        {
            //原地复活需要花钱
            bool isSingleCopy = DataEntry.sceneModel.isSingleCopy;

            int curDiamond = DataEntry.roleModel.GetMoneyValue((int)MONEY_TYPE.DIAMOND);
            int curReliveNum = DataEntry.sceneModel.ReliveCounted;

            SceneVo sceneV = DataEntry.sceneModel.GetSceneVo(DataEntry.roleModel.SceneId);
            //最大复活次数
            int maxReliveNum = sceneV.relive_num;
            // Revives already used at or above the scene's relive_num block revival: with
            // relive_num 3 and 3 revives used, the tip shows and nothing is sent.
            if (curReliveNum >= maxReliveNum)
            {
                QuickTips.ShowGreenQuickTips("复活次数已超过最大次数");
                return;
            }
            //钻石数量=（复活次数+1）*单次消耗
            int index = curReliveNum;

            int consume = DataEntry.copyAwardModel.GetCopyConsDiamond(sceneV.stype);

            // The cost grows with each revive: with consume 20 and 2 revives used, needDiamond is
            // (2+1)*20 = 60.
            int needDiamond = (index + 1) * consume;

            if (curDiamond < needDiamond)
            {
                QuickTips.ShowGreenQuickTips("您的钻石不足，无法复活");
                return;
            }
            Vector3 curPos = EntityMainRole.Instance.position;
            // The main player is first reported ACTIVE at its current position, and then a HOLD_ON
            // revive is requested, so it revives in place.
            ProtoRequest.ReqObjStateChange(SCENE_OBJECT_TYPE.MAIN_PLAYER,DataEntry.roleModel.RoleId,(int)OBJECT_STATE.ACTIVE, curPos.x, curPos.y, curPos.z);
            ProtoRequest.ReqRelivePlayer((int)RELIVE_TYPE.HOLD_ON);
        }

        private void OnCancle(object obj)
        {
            // Giving up requests a RE_ENTER revive and opens the copy result panel marked LOST.
            ProtoRequest.ReqRelivePlayer((int)RELIVE_TYPE.RE_ENTER);
			LuaEventParams.CopyResultEventParam cancel = new LuaEventParams.CopyResultEventParam();
			cancel.sign = (int) CopyResult.LOST;
			GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ModuleType.COPYRESULT_PANEL, cancel);
        }

        private void OnStrengthenClick()
        {
            EntityMainRole.Instance.Reset(EntityMainRole.Instance.gid);
        }

        private void OnMailClick()
        {
			// Each click flips the main role's laser scope on or off.
			EntityMainRole.Instance.LaserScopeOn = !EntityMainRole.Instance.LaserScopeOn;
        }

        private void OnSystemClick()
        {
            // The current game settings are passed with the INIT sign so the settings panel starts
            // from them.
            string[] args = Singleton<AccountConfig>.Instance.GetGameSetting();
			LuaEventParams.SystemSetEventParam setInit = new LuaEventParams.SystemSetEventParam();
			setInit.sign = (int) SystemSetSign.INIT;
			setInit.param = args;
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ModuleType.SYSTEM_SETTING_PANEL, setInit);
        }
    }
}
