#if !USE_LUA

using UnityEngine;
using Engine;
using Proto;
using UGUIExtend;
using DG.Tweening;
using Chatting;
using UnityEngine.UI;

namespace MainViewComponent
{
    public class ChatEntrance
    {
        GameObject m_objRoot;
        RectTransform m_rectRoot;
        public void Init(GameObject root)
        {
            m_objRoot = root;
            m_rectRoot = root.GetComponent<RectTransform>();
            m_vec3OriginRootPos = m_rectRoot.localPosition;
            //消息显示窗口
            m_objMessage = m_rectRoot.FindChild("Message").gameObject;
            m_txtMessage = m_objMessage.GetComponent<RichText>();
            //聊天入口
            m_objBtnChatEntrance = m_rectRoot.FindChild("Btn_ChatEntrance").gameObject;
            UGUIEventHandlerBase.AddListener(m_objMessage, UGUIEventType.EU_POINTERCLICK,   OnEnterChatPanel);
            UGUIEventHandlerBase.AddListener(m_objBtnChatEntrance, UGUIEventType.EU_POINTERCLICK, OnEnterChatPanel);
            GameDispatcher.AddEventListener<Proto_S2C_Chat_Broadcast_channel_chat_info>(CSharpGameEvent.C2C_CHAT_NONPRIVATE_MESSAGE, OnMessageArrive);
        }
        public void StartUp()
        {
            m_objRoot.SetActiveExt(true);
        }
        public void Clear()
        {
            m_objRoot.SetActiveExt(false);
        }
        void OnMessageArrive(Proto_S2C_Chat_Broadcast_channel_chat_info data)
        {
            string _channelType = "";
            switch (data.channel_type)
            {
                case 1:
                    _channelType = NonPrivateMsgView.WorldChannel;
                    break;
                case 2:
                    _channelType = NonPrivateMsgView.GuildChannel;
                    break;
                case 3:
                    _channelType = NonPrivateMsgView.TeamChannel;
                    break;
                case 5:
                    _channelType = NonPrivateMsgView.MyTeamChannel;
                    break;
                case 6:
                    _channelType = NonPrivateMsgView.SystemChannel;
                    break;
                default:
                    _channelType = NonPrivateMsgView.WorldChannel;
                    break;
            }

            string message = NonPrivateMsgView.MessageConstructorForChatEntrance(data);
            m_txtMessage.text = _channelType + message;
        }

        //------------------------------------------------
        #region MessageWindow
        GameObject m_objMessage;
        RichText m_txtMessage;
        void OnEnterChatPanel(GameObject obj, UnityEngine.EventSystems.BaseEventData evtDat)
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10024, null, null);
        }
        #endregion
        //------------------------------------------------
        #region ChatEntrance
        GameObject m_objBtnChatEntrance;
        #endregion
        //------------------------------------------------
        #region 动画相关
        Vector3 m_vec3OriginRootPos;
        Vector3 m_vec3HideDir = new Vector3(0, -90, 0);
        float m_fTweeningTime = 0.5f;

        public void Hide()
        {
            var tween = m_rectRoot.DOLocalMove(m_vec3OriginRootPos + m_vec3HideDir, m_fTweeningTime).SetUpdate(true);
            tween.SetEase(Ease.Linear);
        }
        public void Show()
        {
            var tween = m_rectRoot.DOLocalMove(m_vec3OriginRootPos, m_fTweeningTime).SetUpdate(true);
            tween.SetEase(Ease.Linear);
        }
        #endregion
        //------------------------------------------------
    }

    public class FuncButtonWrapper
    {
        GameObject m_objRoot;
        GameObject m_objReminder;
        GameObject m_objBtn;
        Button m_btnButton;
        Image m_imgImage;
        Image m_imgTip;
        FuncVo m_funcVo;
        public FuncButtonWrapper()
        {

        }

        public void Init(GameObject template, FuncVo funcVo)
        {
            m_objRoot = GameObjectExt.Instantiate(template) as GameObject;
            m_objRoot.SetActiveExt(true);
            RectTransform Rect = m_objRoot.transform as RectTransform;
            m_objBtn = Rect.FindChild("Button").gameObject;
            m_objReminder = Rect.FindChild("Reminder").gameObject;
            m_imgTip = m_objReminder.GetComponent<Image>();
            m_btnButton = m_objBtn.GetComponent<Button>();
            m_imgImage = m_objBtn.GetComponent<Image>();
            Rect.SetParentExt(template.transform.parent, false);
            m_funcVo = funcVo;
            SpriteManager.Instance.SetImage(m_imgImage, m_funcVo.funcId.ToString());
            m_imgImage.SetNativeSize();
            if (funcVo.funcId == 11019)
            {
                SpriteManager.Instance.SetImage(m_imgTip, "full");
            }
            else
            {
                SpriteManager.Instance.SetImage(m_imgTip, "point");
            }
            
            InitRemindState(funcVo);
        }

        public void SetButtonGrayScale(float grayScale)
        {
        }

        //策划给的根据功能类型刷新的方式
        public void InitRemindState(FuncVo funcVo)
        {
            switch (funcVo.funcId)
            {
                case 11019:
                    if (DataEntry.roleModel.BagDetail.Count >= 80)
                    {
                        ReminderOn = true;
                    }
                    else
                    {
                        ReminderOn = false;
                    }
                    break;
                case 11039:
                    if (DataEntry.skillRoleModel.GetCanUpgradeRoleSkillList().Count > 0)
                    {
                        ReminderOn = true;
                    }
                    else
                    {
                        ReminderOn = false;
                    }
                    break;
                default:
                    ReminderOn = false;
                    break;
            }
        }

        public GameObject ObjectRoot
        {
            get { return m_objRoot; }
        }

        public GameObject ObjectButton
        {
            get { return m_objBtn; }
        }

        public Button ComponentButton
        {
            get { return m_btnButton; }
        }

        public Image ComponentImage
        {
            get { return m_imgImage; }
        }

        public FuncVo FunctionVo
        {
            get { return m_funcVo; }
        }

        public bool ReminderOn
        {
            set { m_objReminder.SetActiveExt(value); }
        }
    }

}
#endif
