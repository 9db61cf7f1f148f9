/*
 * Shows the private conversation with one chosen player as a scrolling column of pooled left and
 * right message bubbles. GetWrappedTemplate supplies each bubble, either reusing an idle one from
 * the matching queue or cloning a template. AddMessage fills the bubble and inserts it into
 * m_cachePrivateMsg, recycling the last entry when the list exceeds the model's limit.
 * RearrangeMessage lays the list out from the bottom up and sizes the scroll frame. History is
 * added in batches per frame through the panel's onUpdate, while live messages set a flag that
 * OnTryRearrange serves at most once per 0.1 s. Dispatcher events drive filling, clearing and
 * arrival; they are subscribed in SetActive(true) and removed in SetActive(false).
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using Kit;

namespace Chatting
{
    public class PrivateMsgView
    {
        /// <summary>
        /// Vertical gap added above each bubble and between bubbles during layout.
        /// </summary>
        private float m_iPrivateSpacing = 20.0f;
        private float m_fTopPadding = 15.0f;
        private float m_fBottomPadding = 0.0f;
        /// <summary>
        /// Width added to the content's preferred width to get the text background width; for
        /// example, 100 becomes 145.3935.
        /// </summary>
        private float m_fTextBGWidthExtend = 45.39350f;
        /// <summary>
        /// Upper bound on the number of history messages added per OnFillMessage call.
        /// </summary>
        private int m_iFillNPerFrame = 10;

        private ChatPanel m_kMainPanelRef;

        private GameObject m_kPrivateMsgTemplateLeft;
        private GameObject m_kPrivateMsgTemplateRight;

        private RectTransform m_rectRootTrans;

        private RectTransform m_rectMessageRoot;
        private RectTransform m_rectPrivateFrame;

        private ScrollRect m_scrollRect;

        /// <summary>
        /// Displayed bubbles; the First node is laid out at the bottom of the frame and later nodes
        /// stack upward.
        /// </summary>
        private LinkedList<PrivateMsgTemplateWrapper> m_cachePrivateMsg;
        /// <summary>
        /// Next history entry that OnFillMessage will add; null when no fill is running.
        /// </summary>
        private LinkedListNode<Proto_S2C_Chat_Broadcast_private_chat_info> m_CurFillIter;
        
        // 聊天对象
        private LinkedList<ChattingTargetWrapper> m_kChatTargetTags;

        // 聊天对象的缓存
        private Queue<ChattingTargetWrapper> m_cacheTargetTags;

        //缓存中禁用的左右聊天元素
        private Queue<PrivateMsgTemplateWrapper> m_cacheDeactivePMTLeft;
        private Queue<PrivateMsgTemplateWrapper> m_cacheDeactivePMTRight;

        //消息是否需要重新排列
        private bool m_bNeedRearrange = false;
        //重新排列的频率(s)
        private readonly float m_fRearrangeFreq = 0.1f;

        /// <summary>
        /// Frame position saved at init; SetActive(false) moves the frame to (10000, 10000) and
        /// SetActive(true) puts it back here.
        /// </summary>
        private Vector2 anchroedPosition;

        private float m_fDeltaTimeOfLastRearrange = 0.0f;

        /// <summary>
        /// Width of the left template's content rect; layout caps the text background at this width
        /// plus m_fTextBGWidthExtend.
        /// </summary>
        private float m_fMaxiumPreferredWidth;

        /// <summary>
        /// Content x of the right template, used as the base when right-aligning narrower text.
        /// </summary>
        private float m_fRightTemplateOriginAnchoredX;

        /// <summary>
        /// Zero until a target is chosen; OnRoleSelected compares against it to skip reloading the
        /// same player.
        /// </summary>
        private int m_iCurrentTargetId = 0;
        private bool m_bHaveMsgInFrame= false;
        private string m_strCurrentChattingTargetTemplate;

        public void InitPrivateMsgView(RectTransform rectTrans, ChatPanel mainPanelRef)
        {
            m_rectRootTrans = rectTrans;
            m_kMainPanelRef = mainPanelRef;
            
            m_cachePrivateMsg = new LinkedList<PrivateMsgTemplateWrapper>();

            m_cacheDeactivePMTLeft = new Queue<PrivateMsgTemplateWrapper>();
            m_cacheDeactivePMTRight = new Queue<PrivateMsgTemplateWrapper>();

            m_kChatTargetTags = new LinkedList<ChattingTargetWrapper>();
            m_cacheTargetTags = new Queue<ChattingTargetWrapper>();

            //private msg
            m_rectMessageRoot = rectTrans.FindChild("PrivateMessageFrame") as RectTransform;
            m_rectMessageRoot.gameObject.SetActive(true);
            
            m_scrollRect = m_rectMessageRoot.gameObject.GetComponent<ScrollRect>();

            m_rectPrivateFrame = m_rectMessageRoot.FindChild("PrivateFrame") as RectTransform;
            anchroedPosition = m_rectPrivateFrame.anchoredPosition;
            
            // The two templates are the first two children of PrivateFrame; they stay hidden and
            // serve only as sources for clones, which are parented to the same frame.
            m_kPrivateMsgTemplateLeft = m_rectPrivateFrame.GetChild(0).gameObject;
            m_kPrivateMsgTemplateRight = m_rectPrivateFrame.GetChild(1).gameObject;

            m_kPrivateMsgTemplateLeft.SetActive(false);
            m_kPrivateMsgTemplateRight.SetActive(false);
            m_fMaxiumPreferredWidth = (m_kPrivateMsgTemplateLeft.transform.GetChild(2) as RectTransform).rect.width;
            m_fRightTemplateOriginAnchoredX = (m_kPrivateMsgTemplateRight.transform.GetChild(2) as RectTransform).anchoredPosition.x;
        }

        public void StartListeners()
        {
            Engine.GameDispatcher.AddEventListener<Proto_S2C_Chat_Broadcast_private_chat_info>(Engine.CSharpGameEvent.C2C_CHAT_PRIVATE_MESSAGE, OnPrivateMsgArrive);
            Engine.GameDispatcher.AddEventListener<int>(Engine.CSharpGameEvent.C2C_LASTEST_CHAT_LOGGER, FillPrivateMessage);
            Engine.GameDispatcher.AddEventListener<int>(Engine.CSharpGameEvent.C2C_DELETE_LASTEST_CHAT_LOGGER, ClearPrivateMessage);
        }

        public void RemoveListeners()
        {
            Engine.GameDispatcher.RemoveEventListener<Proto_S2C_Chat_Broadcast_private_chat_info>(Engine.CSharpGameEvent.C2C_CHAT_PRIVATE_MESSAGE, OnPrivateMsgArrive);
            Engine.GameDispatcher.RemoveEventListener<int>(Engine.CSharpGameEvent.C2C_LASTEST_CHAT_LOGGER, FillPrivateMessage);
            Engine.GameDispatcher.RemoveEventListener<int>(Engine.CSharpGameEvent.C2C_DELETE_LASTEST_CHAT_LOGGER, ClearPrivateMessage);
        }

        public void SetActive(bool value)
        {
            if (value)
            {
                StartListeners();

                // Reloads only if the start-up target differs from the current one; see
                // OnRoleSelected.
                OnRoleSelected(m_kMainPanelRef.startUpParam.TargetPlayerId);

                m_rectPrivateFrame.anchoredPosition = anchroedPosition;

                //恢复消息
                UpdateListReminder();
            }
            else {
                RemoveListeners();

                // Parked far away while hidden; the saved position is restored on the next
                // activation.
                m_rectPrivateFrame.anchoredPosition = new Vector2(10000, 10000);
            }

            m_rectRootTrans.gameObject.SetActive(value);
        }

        public void Clear()
        {
            //清空聊天框
            RemoveMessage();
        }

        public void AddChattingTarget(int playerId, string playerName,bool dontSwitchToAddedItem=false)
        {
        }

        /// <summary>
        /// 构造私聊消息的显示内容
        /// </summary>
        /// <param name="data"></param>
        private string MessageConstructor(Proto_S2C_Chat_Broadcast_private_chat_info data)
        {
            // The displayed text is the message content, unchanged.
            StringBuilder sb = new StringBuilder();
            sb.Append(data.msg_content);
            
            return sb.ToString();
        }

        private PrivateMsgTemplateWrapper GetWrappedTemplate(PRIVATE_MSG_TYPE type)
        {
            GameObject go = null;
            switch (type)
            {
                case PRIVATE_MSG_TYPE.LEFT:
                    go = m_kPrivateMsgTemplateLeft;
                    break;
                case PRIVATE_MSG_TYPE.RIGHT:
                    go = m_kPrivateMsgTemplateRight;
                    break;
                default:
                    go = m_kPrivateMsgTemplateLeft;
                    break;
            }

            PrivateMsgTemplateWrapper ptw = null;

            // Each side has its own idle queue, so a reused bubble keeps the layout of the
            // template it was cloned from; a new clone is made only when that queue is empty, and
            // it is then parented to the frame and tied to the scroll rect.
            switch (type)
            {
                case PRIVATE_MSG_TYPE.LEFT:
                    if (m_cacheDeactivePMTLeft.Count == 0)
                    {
                        ptw = new PrivateMsgTemplateWrapper();
                        ptw.InitData(go);
                        ptw.RectTrans.SetParentExt(m_rectPrivateFrame);
                        ptw.Content.scrollRect = m_scrollRect;
                    }
                    else
                    {
                        ptw = m_cacheDeactivePMTLeft.Dequeue();
                    }
                    break;
                case PRIVATE_MSG_TYPE.RIGHT:
                    if (m_cacheDeactivePMTRight.Count == 0)
                    {
                        ptw = new PrivateMsgTemplateWrapper();
                        ptw.InitData(go);
                        ptw.RectTrans.SetParentExt(m_rectPrivateFrame);
                        ptw.Content.scrollRect = m_scrollRect;
                    }
                    else
                    {
                        ptw = m_cacheDeactivePMTRight.Dequeue();
                    }
                    break;
                // Any other type is served from the left template and the left queue.
                default:
                    if (m_cacheDeactivePMTLeft.Count == 0)
                    {
                        ptw = new PrivateMsgTemplateWrapper();
                        ptw.InitData(go);
                        ptw.RectTrans.SetParentExt(m_rectPrivateFrame);
                    }
                    else
                    {
                        ptw = m_cacheDeactivePMTLeft.Dequeue();
                    }
                    break;
            }

            // The type is stamped on every bubble, so RemoveMessage and the limit check know which
            // queue to return it to.
            ptw.MSG_TYPE = type;
            return ptw;
        }

        /// <summary>
        /// 增加一条信息到缓存
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msgType"></param>
        /// <param name="msgAddType"></param>
        public void AddMessage(Proto_S2C_Chat_Broadcast_private_chat_info data, PRIVATE_MSG_TYPE msgType, MSG_ADD_TYPE msgAddType = MSG_ADD_TYPE.FRONT)
        {
            string strContent = MessageConstructor(data);

            // Builds the avatar parameter as playerId,<role id>,<role name>,<proto id>,<level>,
            // which is written into the avatar's param Text child below.
            StringBuilder sb = new StringBuilder();
            sb.Append("playerId,");
            sb.Append(data.send_roleid);
            sb.Append(",");
            sb.Append(data.send_role_name);
            sb.Append(",");
            sb.Append(data.send_proto_id);
            sb.Append(",");
            sb.Append(data.send_role_lv);
            string param = sb.ToString();

            PrivateMsgTemplateWrapper ptw = GetWrappedTemplate(msgType);
            // FRONT puts the bubble at the bottom of the layout; BACK places it above all current
            // ones.
            switch (msgAddType)
            {
                case MSG_ADD_TYPE.FRONT:
                    m_cachePrivateMsg.AddFirst(ptw);
                    break;
                case MSG_ADD_TYPE.BACK:
                    m_cachePrivateMsg.AddLast(ptw);
                    break;
            }

            // Text is set before InitForUse: the setter flags a resize and InitForUse restores the
            // original size, so the next layout sizes the bubble from scratch.
            ptw.text = strContent;
            ptw.InitForUse();

            ptw.Content.OnClick = DataEntry.chatModel.OnChatMsgClick;

            ptw.AvatarIconRootTrans.FindChild("param").GetComponent<Text>().text = param;
            UGUIEventHandler.AddButtonListenerForCSharp(ptw.AvatarIconRootTrans.GetComponent<Button>(), OnHeadClick);
            
            // The avatar sprite name is head plus the sender's proto id; for example, proto 3
            // gives head3.
            SpriteManager.Instance.SetImage(ptw.AvatarIcon, "head" + data.send_proto_id);

            ptw.timeTxt = "";
            
            // Over the limit, the last node, which layout places topmost, is hidden and queued for
            // reuse; when this call appended at the back, that node is the bubble just added.
            if (m_cachePrivateMsg.Count > ChatModel.PRIVATE_CHAT_MSG_LIMIT)
            {
                var ptwLast = m_cachePrivateMsg.Last.Value;
                ptwLast.Clear();
                switch (ptwLast.MSG_TYPE)
                {
                    case PRIVATE_MSG_TYPE.LEFT:
                        m_cacheDeactivePMTLeft.Enqueue(ptwLast);
                        break;
                    case PRIVATE_MSG_TYPE.RIGHT:
                        m_cacheDeactivePMTRight.Enqueue(ptwLast);
                        break;
                }
                m_cachePrivateMsg.RemoveLast();
            }
        }

        private void OnHeadClick(GameObject go)
        {
            DataEntry.chatModel.OnHeadClick(go);
        }

        /// <summary>
        /// 将所有消息清除到缓存队列
        /// </summary>
        public void RemoveMessage()
        {
            // Also stops any running history fill, so OnFillMessage cannot add old messages after
            // the clear.
            m_bHaveMsgInFrame = false;

            m_kMainPanelRef.onUpdate -= OnFillMessage;
            m_CurFillIter = null;

            for (var iter = m_cachePrivateMsg.First; iter != null; iter = iter.Next)
            {
                iter.Value.Clear();

                // Bubbles go back to the queue of their own side; the list itself is emptied after
                // the loop rather than during it.
                if (iter.Value.MSG_TYPE == PRIVATE_MSG_TYPE.LEFT)
                {
                    m_cacheDeactivePMTLeft.Enqueue(iter.Value);
                }
                else if (iter.Value.MSG_TYPE == PRIVATE_MSG_TYPE.RIGHT)
                {
                    m_cacheDeactivePMTRight.Enqueue(iter.Value);
                }
            }
            m_cachePrivateMsg.Clear();
        }

        /// <summary>
        /// 重新排列消息
        /// </summary>
        public void RearrangeMessage(bool forceRollToBottom =false)
        {            
            // curSizeY is the running height of the bubbles placed so far, and each bubble's
            // anchored y is curSizeY plus half its height plus the spacing. Example with spacing
            // 20: a first bubble of preferred height 60 goes to y = 50. If its rect becomes 75
            // tall (60 plus the 15 top padding), curSizeY becomes 95. A second bubble of height
            // 40, raised to a template minimum of 50, then goes to y = 95 + 25 + 20 = 140.
            float curSizeY = 0.0f;
            float verticalPadding = m_fTopPadding + m_fBottomPadding;

            float horizontalAnchoredX = m_fRightTemplateOriginAnchoredX + m_fMaxiumPreferredWidth;

            RectTransform rectTrans;
            RectTransform rtContent;
            //从底部往上排列
            for (var iter = m_cachePrivateMsg.First; iter != null; iter = iter.Next)
            {
                rectTrans = iter.Value.RectTrans;

                float preferredHeight = iter.Value.Content.preferredHeight;
                // Short messages keep at least the template's original height.
                if (preferredHeight < iter.Value.OriginSizeDelta.y)
                    preferredHeight = iter.Value.OriginSizeDelta.y;

                rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, curSizeY + preferredHeight / 2.0f + m_iPrivateSpacing);

                rtContent = iter.Value.ContentRectTrans;
                // Sizes are recomputed only when the text changed since the last layout; positions
                // are recomputed on every pass.
                if (iter.Value.NeedToReSize)
                {
                    rectTrans.sizeDelta = new Vector2(rectTrans.rect.width, preferredHeight + m_fTopPadding);
                    rtContent.sizeDelta = new Vector2(rtContent.rect.width, preferredHeight);

                    // The background is the content's preferred width, capped at
                    // m_fMaxiumPreferredWidth, plus m_fTextBGWidthExtend; its height is the
                    // preferred height plus the top and bottom padding.
                    if (iter.Value.Content.preferredWidth > m_fMaxiumPreferredWidth)
                    {
                        iter.Value.TextBgTrans.sizeDelta = new Vector2(m_fMaxiumPreferredWidth + m_fTextBGWidthExtend, iter.Value.Content.preferredHeight + verticalPadding);
                    }
                    else
                    {
                        iter.Value.TextBgTrans.sizeDelta = new Vector2(iter.Value.Content.preferredWidth + m_fTextBGWidthExtend, iter.Value.Content.preferredHeight + verticalPadding);
                    }

                    iter.Value.NeedToReSize = false;
                }

                // Right bubbles shift narrower content right by the unused width: with a maximum
                // of 300 and a preferred width of 100, x is the template origin plus 200; wider
                // content sits at the origin.
                if (iter.Value.MSG_TYPE == PRIVATE_MSG_TYPE.RIGHT)
                {
                    if (iter.Value.Content.preferredWidth < m_fMaxiumPreferredWidth)
                    {
                        var x = horizontalAnchoredX - iter.Value.Content.preferredWidth;

                        iter.Value.ContentRectTrans.anchoredPosition = new Vector2(x, rtContent.anchoredPosition.y);
                    }
                    else {
                        iter.Value.ContentRectTrans.anchoredPosition = new Vector2(m_fRightTemplateOriginAnchoredX, rtContent.anchoredPosition.y);
                    }
                }
               
                curSizeY += rectTrans.rect.height + m_iPrivateSpacing;

                //设置聊天框模板为可用
                iter.Value.SetTemplateActive(true);
            }

            //保证聊天框始终为满View的Height
            if (curSizeY < m_rectMessageRoot.rect.height)
            {
                curSizeY = m_rectMessageRoot.rect.height;
            }
            m_rectPrivateFrame.sizeDelta = new Vector2(m_rectPrivateFrame.rect.width, curSizeY);
            
            // Snaps to the bottom when forced, when the view is already within the lowest quarter
            // of the scroll range, or while fewer than 8 bubbles are shown; otherwise a user who
            // scrolled up keeps their position.
            if (forceRollToBottom || m_scrollRect.verticalNormalizedPosition <= 0.25f || m_cachePrivateMsg.Count < 8)
            {
                m_scrollRect.verticalNormalizedPosition = 0.0f;
            }
        }

        private void FillPrivateMessage(int currentTarget)
        {
            m_bHaveMsgInFrame = true;

            // Removing the handler first keeps it from being subscribed twice when a fill
            // restarts.
            m_kMainPanelRef.onUpdate -= OnFillMessage;

            // With no stored list for the target, nothing is filled and no fill is left running.
            if (!DataEntry.chatModel.PrivateMsgList.ContainsKey(currentTarget))
                return;

            var privateMsgList = DataEntry.chatModel.PrivateMsgList[currentTarget];

            m_CurFillIter = privateMsgList.First;

            m_kMainPanelRef.onUpdate += OnFillMessage;
        }

        private void OnFillMessage(float dt)
        {
            //更新n次渲染信息
            for (int i = 0; i < m_iFillNPerFrame && m_CurFillIter != null; i++ , m_CurFillIter = m_CurFillIter.Next)
            {
                // The local role's own messages go on the right and all others on the left; each
                // is appended, so the model's list order is kept going upward.
                if (m_CurFillIter.Value.send_roleid == DataEntry.roleModel.RoleId)
                {
                    AddMessage(m_CurFillIter.Value, PRIVATE_MSG_TYPE.RIGHT, MSG_ADD_TYPE.BACK);
                }
                else
                {
                    AddMessage(m_CurFillIter.Value, PRIVATE_MSG_TYPE.LEFT, MSG_ADD_TYPE.BACK);
                }
            }

            //重新排列，强制滚动到底部
            RearrangeMessage(true);

            if (m_CurFillIter == null)
            {
                m_kMainPanelRef.onUpdate -= OnFillMessage;
            }
        }

        public void OnTryRearrange(float dt)
        {
            m_fDeltaTimeOfLastRearrange += dt;
            // Throttle: time keeps accumulating while no rearrange is pending, so the first
            // request after a quiet spell is served on the next call; later requests wait until
            // more than 0.1 s has passed since the last layout.
            if (m_fDeltaTimeOfLastRearrange > m_fRearrangeFreq && m_bNeedRearrange == true)
            {
                RearrangeMessage();

                m_fDeltaTimeOfLastRearrange = 0.0f;
                m_bNeedRearrange = false;
            }
        }

        private void OnPrivateMsgArrive(Proto_S2C_Chat_Broadcast_private_chat_info data)
        {
            // Messages from the current target go on the left and messages from the local role go
            // on the right, both at the front; messages from other players are not shown here but
            // still request a layout.
            if (data.send_roleid == m_iCurrentTargetId)
            {
                //当前在聊天对象视图页
                AddMessage(data, PRIVATE_MSG_TYPE.LEFT, MSG_ADD_TYPE.FRONT);
                m_bNeedRearrange = true;
            }
            else if (data.send_roleid == DataEntry.roleModel.RoleId)
            {
                AddMessage(data, PRIVATE_MSG_TYPE.RIGHT, MSG_ADD_TYPE.FRONT);
            }

            m_bNeedRearrange = true;
        }

        private void UpdateListReminder()
        {
        }

        //*************************************事件*************************************************

        /// <summary>
        /// 选择聊天对象
        /// </summary>
        /// <param name="roleId"></param>
        private void OnRoleSelected(int roleId)
        {
            // Selecting the current target, including 0 before any selection has been made,
            // changes nothing.
            if (m_iCurrentTargetId == roleId)
                return;

            m_iCurrentTargetId = roleId;

            RemoveMessage();

            // A non-empty model list is filled locally; otherwise the chat log is requested from
            // the server, with privateMsgback set to false.
            if (DataEntry.chatModel.PrivateMsgList.ContainsKey(roleId) && DataEntry.chatModel.PrivateMsgList[roleId].Count > 0)
            {
                DataEntry.chatModel.privateMsgback = true;
                //使用client缓存的数据
                FillPrivateMessage(m_iCurrentTargetId);
            }
            else {
                //向服务器索取数据
                DataEntry.chatModel.privateMsgback = false;
                ProtoRequest.On_Chat_Get_chat_logger(roleId);
            }

            // Marks the new target's conversation as read in the model.
            DataEntry.chatModel.HaveNewPrivateMsg[m_iCurrentTargetId] = false;
        }

        private void ClearPrivateMessage(int roleId)
        {
            RemoveMessage();

            // Handler for deleting the latest log: it empties the view and clears that role's
            // new-message flag, whichever target is currently shown.
            DataEntry.chatModel.HaveNewPrivateMsg[roleId] = false;
        }

        /// <summary>
        /// Unlike OnRoleSelected, setting this does not reload messages; it only changes the id
        /// used to match arriving messages and to skip reselection.
        /// </summary>
        public int CurrentTargetId
        {
            set
            {
                m_iCurrentTargetId = value;
            }
            get
            {
                return m_iCurrentTargetId;
            }
        }

        /// <summary>
        /// Write-only; a true value is picked up by OnTryRearrange at its next throttled pass.
        /// </summary>
        public bool NeedReArrange
        {
            set
            {
                m_bNeedRearrange = value;
            }
        }
        
    }
}
