/*
 * Hosts the chat window. InitPanel builds the non-private and private message views, the input
 * area, emoticon picker and speaking tip, and wires the buttons; StartUp then picks which view is
 * shown. Each view's per-frame work is added to the onUpdate delegate that Update invokes every
 * frame, and Clear drops it by setting it to null. Text goes out through OnConfirm after rate,
 * length and channel checks. Voice uses hold-to-talk on the talk button; its result returns in
 * TalkWordMessage as text plus bytes and is sent to the current channel or private target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Chatting;
using CommonUI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Engine;
using Engine.Utility;

public class ChatPanel : MonoBehaviour
{
    private RectTransform m_rectTrans;
    private Button m_btnDelete;
    private Button m_btnTalk;
    private Button m_btnCommit;
    private Button m_btnEmoticons;
    private InputField m_inputField;
    private NonPrivateMsgView m_NonPrivateMsgView;
    private PrivateMsgView m_PrivateMsgView;
    private InputArea m_InputArea;
    private EmoticonView m_EmoticonView;
    private SpeakingTip m_SpeakingTip;
    /// <summary>
    /// Per-frame hook: views subscribe in StartUp, and Update passes Time.deltaTime to each.
    /// </summary>
    public delegate void UPDATE(float dt);
    public UPDATE onUpdate;
    /// <summary>
    /// Minimum seconds between two non-empty text messages in OnConfirm.
    /// </summary>
    private float m_fConfirmFreqLimit = 5.0f;
    /// <summary>
    /// Time.time of the last accepted text send; it starts at 0, so a message is blocked while
    /// Time.time is still under 5.
    /// </summary>
    private float m_fLastSpeakTime = 0.0f;   // last speak time
    private CHAT_TYPE m_enumCurrentChatType;
    /// <summary>
    /// Queued private messages that LaterSendMsg records, sends and shows, then empties.
    /// </summary>
    private List<Proto_S2C_Chat_Broadcast_private_chat_info> infoList = new List<Proto_S2C_Chat_Broadcast_private_chat_info>();

    private IList<string> hyperTextHeads;

    public LuaEventParams.ChattingStartupParam startUpParam;

    private Transform m_txtTip;

    void Start()
    {
        // Voice results from the plugin are routed to TalkWordMessage; StartUp sets the same
        // callback again each time the panel opens.
        PluginCBTool.Instance.talkWordMessageCallBack = TalkWordMessage;
    }

	void Update()
    {
        if (onUpdate != null)
            onUpdate(Time.deltaTime); 
    }
    public void InitPanel()
    {

        // InitPanel must run before StartUp, StartListeners or Clear, since they all use the
        // objects created here.
        m_NonPrivateMsgView = new NonPrivateMsgView();
        m_PrivateMsgView = new PrivateMsgView();
        m_InputArea = new InputArea();
        m_EmoticonView = new EmoticonView();

        m_rectTrans = this.gameObject.GetComponent<RectTransform>();
        RectTransform chatSprite = m_rectTrans.FindChild("Sprite") as RectTransform;

        m_SpeakingTip = new SpeakingTip(chatSprite.FindChild("SpeakTip").gameObject);
        m_NonPrivateMsgView.InitNonPrivateMsgView(chatSprite.FindChild("NonPrivateChat") as RectTransform, this);
        m_PrivateMsgView.InitPrivateMsgView(chatSprite.FindChild("PrivateChat") as RectTransform, this);
        m_EmoticonView.InitEmoticonView(chatSprite, this);
        // The delete button is optional; without it, OnDeletePrivateMsg is never wired.
        Transform btndelTrans = chatSprite.FindChild("btnDelete");
        if (btndelTrans != null)
        {
            m_btnDelete = btndelTrans.GetComponent<Button>();
            m_btnDelete.onClick.AddListener(this.OnDeletePrivateMsg);
        }
        
        m_btnTalk = chatSprite.FindChild("btnTalk").GetComponent<Button>();
        m_btnCommit = chatSprite.FindChild("btnConfirm").GetComponent<Button>();
        m_btnEmoticons = chatSprite.FindChild("btnEmoticon").GetComponent<Button>();
        m_inputField = chatSprite.FindChild("inputChat").GetComponent<InputField>();
        // Caps raw input at 79 characters; OnConfirm then applies its own weighted limit of 80.
        m_inputField.characterLimit = 79;
        m_InputArea.InitInputArea(m_inputField, this);


        m_btnTalk.onClick.AddListener(this.OnTalk);
        m_btnCommit.onClick.AddListener(this.OnConfirm);
        m_btnEmoticons.onClick.AddListener(this.OnEmoticonsClick);

        m_txtTip = chatSprite.FindChild("txtTip");

        if (m_txtTip != null)
        {
            m_txtTip.gameObject.SetActiveExt(false);
        }
        // Press starts recording, release stops it, and an upward drag may switch the tip to
        // cancel, which together form hold-to-talk; the onClick handler OnTalk does nothing.
        UGUIEventHandlerBase.AddListener(m_btnTalk.gameObject, UGUIExtend.UGUIEventType.EU_POINTERDOWN, OnTalkPress);
        UGUIEventHandlerBase.AddListener(m_btnTalk.gameObject, UGUIExtend.UGUIEventType.EU_POINTERUP, OnTalkRelease);
        UGUIEventHandlerBase.AddListener(m_btnTalk.gameObject, UGUIExtend.UGUIEventType.EU_DRAG, OnTalkDrag);


        // Default channel is 1, the same value StartUp restores when the channel is 0 or less.
        m_NonPrivateMsgView.CurrentChannel = 1;
    }
    /// <summary>
    /// 打开好友聊天界面，带参数传递
    /// </summary>
    /// <param name="param"></param>
    public void StartUp(System.Object param)
    {
        PluginCBTool.Instance.talkWordMessageCallBack = TalkWordMessage;
        hyperTextHeads = new List<string>();
        // A null param opens the non-private view; otherwise the param's ChatType chooses.
        if (param==null)
        {
            m_enumCurrentChatType = CHAT_TYPE.NONPRIVATE;
            m_PrivateMsgView.SetActive(false);
            m_NonPrivateMsgView.SetActive(true); 
            if (m_NonPrivateMsgView.CurrentChannel <= 0)
            {
                m_NonPrivateMsgView.CurrentChannel = 1;
            }
            // The list is cleared and refilled from the current channel before the per-frame
            // handlers are attached. Handlers are added with +=, so each StartUp is paired with
            // Clear, which resets onUpdate, before the next call.
            m_NonPrivateMsgView.Clear();
            m_NonPrivateMsgView.FillNonPrivateMessage(m_NonPrivateMsgView.CurrentChannel);
            onUpdate += m_NonPrivateMsgView.OnTryRearrange;
            onUpdate += m_NonPrivateMsgView.DeqMessageData;
        }
        else
        {
            
            startUpParam = param as LuaEventParams.ChattingStartupParam;

            m_enumCurrentChatType = startUpParam.ChatType;
            if (m_enumCurrentChatType == CHAT_TYPE.NONPRIVATE)
            {
                m_PrivateMsgView.SetActive(false);
                m_NonPrivateMsgView.SetActive(true);
                if (m_NonPrivateMsgView.CurrentChannel <= 0)
                {
                    m_NonPrivateMsgView.CurrentChannel = 1;
                }
                m_NonPrivateMsgView.Clear();
                m_NonPrivateMsgView.FillNonPrivateMessage(m_NonPrivateMsgView.CurrentChannel);
                onUpdate += m_NonPrivateMsgView.OnTryRearrange;
                onUpdate += m_NonPrivateMsgView.DeqMessageData;
            }
            else if (m_enumCurrentChatType == CHAT_TYPE.PRIVATE)
            {
                m_enumCurrentChatType = CHAT_TYPE.PRIVATE;
                m_NonPrivateMsgView.SetActive(false);
                m_PrivateMsgView.SetActive(false);
                // The private view is only shown here, not cleared or refilled, and only its
                // rearrange step is added to onUpdate.
                m_PrivateMsgView.SetActive(true);
                onUpdate += m_PrivateMsgView.OnTryRearrange;
            }
        }
    }

    /// <summary>
    /// Shows either the input controls or the tip text: true shows the controls and hides the tip,
    /// false does the reverse and puts txtContext in the tip.
    /// </summary>
    public void SetDownMune(bool active, string txtContext)
    {
        m_btnTalk.gameObject.SetActiveExt(active);
        m_btnCommit.gameObject.SetActiveExt(active);
        m_btnEmoticons.gameObject.SetActiveExt(active);
        m_inputField.gameObject.SetActiveExt(active);
        if (m_txtTip != null)
        {
            m_txtTip.gameObject.SetActiveExt(!active);
            m_txtTip.GetComponent<Text>().text = txtContext;
        }
    }

    /// <summary>
    /// 开启输入监听
    /// </summary>
    public void StartListeners()
    {
        m_InputArea.StartListener();
    }
    /// <summary>
    /// 使输入框停止监听输入，当界面不显示的时候
    /// </summary>
    public void RemoveListeners()
    {
        m_InputArea.RemoveListener();
    }
    /// <summary>
    /// 清除聊天信息记录
    /// </summary>
	public void Clear()
	{
        // Dropping the whole delegate removes every handler StartUp added, before each view
        // removes its own listeners and content.
        onUpdate = null;
        m_NonPrivateMsgView.RemoveListeners();
        m_NonPrivateMsgView.Clear();
        m_PrivateMsgView.RemoveListeners();
        m_PrivateMsgView.Clear();
    }
    /// <summary>
    /// 添加一个私聊信息，客户端，当前聊天界面
    /// </summary>
    public void AddPrivateMessage()
    {
    }
    /// <summary>
    /// 该按钮 清除私聊信息
    /// </summary>
    private void OnDeletePrivateMsg()
    {
        // Acts only in private mode, where startUpParam holds the target player id.
        if (m_enumCurrentChatType == CHAT_TYPE.PRIVATE)
            ProtoRequest.On_Chat_Clear_chat_logger(startUpParam.TargetPlayerId);
    }

    private void OnTalk()
    {
        
    }

    private void OnTalkPress(GameObject target, BaseEventData evtData)
    {
        m_SpeakingTip.ShowTip();

        // Volume updates go to OnVolumeChange until OnTalkRelease clears that callback.
        PluginCBTool.Instance.m_isAutoPlayTalk = true;
        PluginCBTool.Instance.onVolumeChange = this.OnVolumeChange;
        Engine.PluginTool.Instance.StartToRecordVoice();
    }

    private void OnTalkRelease(GameObject target, BaseEventData evtData)
    {
        m_SpeakingTip.HideTip();

        Engine.PluginTool.Instance.StopTalk();

        PluginCBTool.Instance.onVolumeChange = null;
    }

    private void OnTalkDrag(GameObject target, BaseEventData evtData)
    {
        PointerEventData data = evtData as PointerEventData;

        // Upward drag in screen units. Example: press at y 100, drag to y 140 gives 40, which
        // exceeds 30 and switches the tip to cancel once; TalkWordMessage then drops the result.
        float offsetPosY = data.position.y - data.pressPosition.y;
        if (offsetPosY > 30 && m_SpeakingTip.IsCancel == false)
        {
            m_SpeakingTip.SwapToCancel();
        }
    }

    private void OnVolumeChange(string volume)
    {
        // The plugin reports volume as an integer string; dividing by 15 scales it, so "6" gives
        // 0.4. int.Parse throws on non-numeric text.
        int _volume = int.Parse(volume);
        float value = (float)_volume / 15.0f;
        m_SpeakingTip.Volume = value;
    }

    private void TalkWordMessage(string path,string msg,byte[] voice_content)
    {
        if(m_SpeakingTip.IsCancel)
            return;

        // An empty message sends nothing, even if voice bytes arrived.
        if (msg != "")
        {
            List<sbyte> sourceList = new List<sbyte>();

            for (int i = 0; i < voice_content.Length; i++)
            {
                // Each byte is cast to sbyte for the request; in an unchecked context 200 becomes
                // -56.
                sourceList.Add((sbyte)voice_content[i]);
            }
            
            if (m_enumCurrentChatType == CHAT_TYPE.NONPRIVATE)
            {
                // Channel -1 is sent as channel 1; any other channel is sent as is.
                if (m_NonPrivateMsgView.CurrentChannel == -1)
                    ProtoRequest.ReqNonprivateChat(1, msg, sourceList);
                else
                ProtoRequest.ReqNonprivateChat(m_NonPrivateMsgView.CurrentChannel, msg, sourceList);
            }
            else if (m_enumCurrentChatType == CHAT_TYPE.PRIVATE)
            {
                ProtoRequest.ReqPrivateChat(m_PrivateMsgView.CurrentTargetId, msg, sourceList);
            }
        }
    }

    /// <summary>
    /// 当话说玩
    /// </summary>
    public void OnConfirm()
    {
        // The rate limit applies only to non-empty text. Example: last send at 10.0 and now 13.0
        // give 3.0, which is under 5, so the tip shows and nothing is sent.
        float timeSpan = Time.time - m_fLastSpeakTime;
        if (m_InputArea.RealText != "" && timeSpan < m_fConfirmFreqLimit)
        {
            QuickTips.ShowQuickTips("慢点说，不要急", new Color(1f, 1f, 0f));
            return;
        }
        int valueCount = 0;
        int linkCount = 0;

        // Text with links is limited by link count, text without by weighted length; in the link
        // branch valueCount stays 0.
        if (m_InputArea.RealText.Contains("<a href="))
        {
            string tempStr = m_InputArea.RealText;
            // Counts occurrences of href: replacing each with ~ and splitting yields one more
            // piece than there are separators, so two links give 3 pieces and a count of 2. Any ~
            // already in the text is counted too.
            linkCount = tempStr.Replace("href", "~").Split('~').Length - 1;
        }
        else
        {
            for (int i = 0; i < m_InputArea.RealText.Length;i++ )
            {
                // Chinese characters weigh 2 and others 1, so 30 Chinese plus 20 other characters
                // weigh 80 and are rejected.
                if (StringFilterUtil.IsChinese(m_InputArea.RealText[i]))
                {
                    valueCount += 2;
                }
                else
                {
                    valueCount += 1;
                }
            }
        }
        
        if (valueCount >= 80 || linkCount >= 10)
        {
            QuickTips.ShowQuickTips("一次不能说太多哦", new Color(1f, 1f, 0f));
            return;
        }
        if (m_InputArea.RealText != "")
        {
            // The send time is recorded before the guild and team checks, so a message rejected by
            // them still starts the 5-second limit.
            m_fLastSpeakTime = Time.time;
            if (m_enumCurrentChatType == CHAT_TYPE.NONPRIVATE)
            {
                if (m_NonPrivateMsgView.CurrentChannel == 2)
                {
                    // Channel 2 requires a guild id other than 0 and channel 3 requires a team;
                    // failing either shows a red tip and returns without clearing the input.
                    if (DataEntry.roleModel.GuildId == 0)
                    {
                        QuickTips.ShowRedQuickTips("您没有加入任何公会!"); return;
                    }
                }
                if (m_NonPrivateMsgView.CurrentChannel == 3)
                {
                    if (!DataEntry.teamModel.IsHaveTeam())
                    {
                        QuickTips.ShowRedQuickTips("您没有加入任何队伍"); return;
                    }
                }
                if (m_NonPrivateMsgView.CurrentChannel == -1)
                    ProtoRequest.ReqNonprivateChat(1, m_InputArea.RealText, null);
                else
                ProtoRequest.ReqNonprivateChat(m_NonPrivateMsgView.CurrentChannel, m_InputArea.RealText, null);
            }
            else if (m_enumCurrentChatType == CHAT_TYPE.PRIVATE)
            {
                ProtoRequest.ReqPrivateChat(m_PrivateMsgView.CurrentTargetId, m_InputArea.RealText, null);
            }
            // The input is cleared only after a send request; rejected text stays in the field.
            m_InputArea.ClearText();
        }

    }
    private void OnEmoticonsClick()
    {
        m_EmoticonView.Open();
    }
    public void SetMessage(string msg)
    {
    }
    public void InsertMessage(string msg)
    {
        // Appends to the visible input field text rather than replacing it.
        m_inputField.text += msg;
    }

    /// <summary>
    /// 发送后续消息
    /// </summary>
    public void LaterSendMsg()
    {
        // Each queued entry is recorded for the current private target, that target's new-message
        // flag is cleared, a request is sent with the current input text, and the entry is added
        // at the front of the view; the queue is emptied after the loop.
        for (int i = 0; i < infoList.Count; i++)
        {
            DataEntry.chatModel.RecordPrivateMessage(infoList[i], m_PrivateMsgView.CurrentTargetId);
            DataEntry.chatModel.HaveNewPrivateMsg[m_PrivateMsgView.CurrentTargetId] = false;
            //发送了消息，刷新2个红点
            ProtoRequest.ReqPrivateChat(m_PrivateMsgView.CurrentTargetId, m_InputArea.RealText, null);
            m_PrivateMsgView.AddMessage(infoList[i], PRIVATE_MSG_TYPE.RIGHT, MSG_ADD_TYPE.FRONT);
        }
        infoList.Clear();
    }
}
