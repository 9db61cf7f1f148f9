/*
 * Connects the right info panel's task and team toggles and its show and hide buttons to callbacks
 * an owner registers through AddCallback. It ties the team toggle's interactable state to the role
 * level compared with the activation parameter of the function for module 10048. Init finds the
 * children and subscribes to level-up, and StartUp resets the toggles. Clicks on a
 * non-interactable toggle never reach their callbacks.
 */
using Engine;
using UGUIExtend;
using UnityEngine;
using UnityEngine.UI;

namespace MainViewComponent
{
    public class RightInfoViewCtrlBar
    {
        public delegate void ON_BTN_CLICK();
        private GameObject m_objRoot;
        private RectTransform m_transRoot;

        private Toggle m_toggleTask;
        private Toggle m_toggleTeam;

        private GameObject m_objTask;
        private GameObject m_objTeam;

        private GameObject m_objHideBtn;
        private GameObject m_objShowBtn;

        /// <summary>
        /// onTeamClick is combined with +=, so several team callbacks can stack; the other three
        /// are replaced on each AddCallback.
        /// </summary>
        private ON_BTN_CLICK onTeamClick;       
        private ON_BTN_CLICK onTaskClick;
        private ON_BTN_CLICK onShowClick;
        private ON_BTN_CLICK onHideClick;

        /// <summary>
        /// 初始化成员
        /// </summary>
        /// <param name="root"></param>
        public void Init(GameObject root, MainView mainRef)
        {
            m_objRoot = root;
            m_transRoot = root.GetComponent<RectTransform>();

            // Expects Group/Task, Group/Team, Btn_HideInfoZone and Btn_ShowInfoZone under the
            // root.
            RectTransform gourpTrans = m_transRoot.FindChild("Group") as RectTransform;

            m_toggleTask = gourpTrans.FindChild("Task").GetComponent<Toggle>();
            m_toggleTeam = gourpTrans.FindChild("Team").GetComponent<Toggle>();

            m_objTask = m_toggleTask.gameObject;
            m_objTeam = m_toggleTeam.gameObject;

            m_objHideBtn = m_transRoot.FindChild("Btn_HideInfoZone").gameObject;
            m_objShowBtn = m_transRoot.FindChild("Btn_ShowInfoZone").gameObject;

            //AddListener
            UGUIEventHandlerBase.AddListener(m_objTask, UGUIEventType.EU_POINTERCLICK, OnTaskClick);
            UGUIEventHandlerBase.AddListener(m_objTeam, UGUIEventType.EU_POINTERCLICK, OnTeamClick);
            UGUIEventHandlerBase.AddListener(m_objHideBtn, UGUIEventType.EU_POINTERCLICK, OnHideClick);
            UGUIEventHandlerBase.AddListener(m_objShowBtn, UGUIEventType.EU_POINTERCLICK, OnShowClick);

            // Subscribed once in Init; Clear is empty, so this listener stays registered.
            GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, TeamToggleShow);
        }

        /// <summary>
        /// 开始i服务成员
        /// </summary>
        public void StartUp()
        {
            // Selects the task toggle, deselects the team toggle, and then refreshes whether the
            // team toggle can be used.
            m_toggleTask.isOn = true;
            m_toggleTeam.isOn = false;
            TeamToggleShow(null);
        }

        /// <summary>
        /// 清楚成员
        /// </summary>
        public void Clear()
        {
        }

        public void OnHideClick(GameObject obj, UnityEngine.EventSystems.BaseEventData evtDat)
        {

            if (onHideClick != null) onHideClick();
        }

        public void OnShowClick(GameObject obj, UnityEngine.EventSystems.BaseEventData evtDat)
        {

            if (onShowClick != null) onShowClick();
        }

        public void OnTaskClick(GameObject obj, UnityEngine.EventSystems.BaseEventData evtDat)
        {

            // Ignored while the task toggle is not interactable.
            if (onTaskClick != null && m_toggleTask.interactable) onTaskClick();
        }

        public void OnTeamClick(GameObject obj, UnityEngine.EventSystems.BaseEventData evtDat)
        {
            FuncVo funVo = DataEntry.funcModel.GetFuncVoByModule(10048);
            // A locked team toggle shows module 10048's lockInfo and does not run the team
            // callbacks.
            if (!m_toggleTeam.interactable)
            {
                QuickTips.ShowRedQuickTips(funVo.lockInfo);
            }
            if (onTeamClick != null && m_toggleTeam.interactable) onTeamClick();
        }

        /// <summary>
        /// 设置右面板的显示按钮显示还是隐藏
        /// </summary>
        /// <param name="val"></param>
        public void ShowBtnActive(bool val) 
        {
            m_objShowBtn.SetActiveExt(val);
        }


        public void AddCallback(CTRL_CALLBACK_TYPE type, ON_BTN_CLICK callback)
        {
            switch (type)
            {
                case CTRL_CALLBACK_TYPE.HIDE:
                    onHideClick = callback;
                    break;
                case CTRL_CALLBACK_TYPE.SHOW:
                    onShowClick = callback;
                    break;
                case CTRL_CALLBACK_TYPE.TASK:
                    onTaskClick = callback;
                    break;
                case CTRL_CALLBACK_TYPE.TEAM:
                    onTeamClick += callback;
                    break;
           }
        }

        /// <summary>
        /// The argument is ignored. With activeParam 20, level 19 makes the team toggle
        /// non-interactable and level 20 makes it interactable.
        /// </summary>
        private void TeamToggleShow(object go)
        {
            FuncVo funVo = DataEntry.funcModel.GetFuncVoByModule(10048);
            if (DataEntry.roleModel.Lv >= funVo.activeParam)
            {
                m_objTeam.GetComponent<Toggle>().interactable = true;
            }
            else 
            {
                m_objTeam.GetComponent<Toggle>().interactable = false;

            }
        }
    }
}
