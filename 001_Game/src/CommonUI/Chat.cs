/*
 * Shows a small panel of non-private chat messages. Init binds the prefab's child views, StartUp
 * subscribes to the broadcast event and to timer updates, and Clear undoes both. Arriving messages
 * wait in a queue and are released one at a time to the front of a linked list of row wrappers
 * capped at five, with evicted rows pooled for reuse. RearrangeMessage lays the rows out, either
 * after each batch of the initial fill from the chat model or at a throttled rate once something
 * changed. Init must run before StartUp, AddMessage or SetActive, since they use the views and
 * collections it creates.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using ChatType;
using XmlConfig;

namespace CommonUI
{
    public class Chat
    {
        private readonly int m_iCacheSize = 10;
        /// <summary>
        /// Vertical gap added after each row's height in RearrangeMessage.
        /// </summary>
        private readonly float m_fSpacing = 2f;
        /// <summary>
        /// Maximum number of stored messages OnFillMessage turns into rows per timer tick.
        /// </summary>
        private readonly int m_iFillNPerFrame = 10;

        private GameObject m_kChatRoot;
        private RectTransform m_kChatRootTrans;
        private RectTransform m_kChatViewTrans;
        private RectTransform m_kMessageLayoutTrans;
        private Button m_btnOpenChatPanel;
        private Button m_btnTalk;
        private RectTransform m_kMessageGridTrans;
        private VerticalLayoutGroup m_kVerticalLayout;
        private ScrollRect m_kScrollRect;
        private GameObject m_kMessageTemplate;
        private Queue<GameObject> m_kMessageCache;
        private bool m_bIsStartUp = false;

        /// <summary>
        /// Cursor into the chat model's message list during a batch fill; null when no fill is
        /// running or the list has been walked to its end.
        /// </summary>
        private LinkedListNode<Proto_S2C_Chat_Broadcast_channel_chat_info> m_CurFillIter = null;

        /// <summary>
        /// Starts true so the first OnTryRearrange past its interval lays the panel out.
        /// </summary>
        private bool m_bNeedRearrange = true;
        /// <summary>
        /// Seconds between layout passes; Init replaces this default with
        /// ChatModel.MSG_REARRANGE_FREQ.
        /// </summary>
        private float m_fRearrangeFreq = 0.3f;
        /// <summary>
        /// Accumulates timer dt since the last layout pass and is reset only when a pass actually
        /// runs.
        /// </summary>
        private float m_fDeltaTimeOfLastRearrange = 0.0f;
        /// <summary>
        /// Displayed rows, newest first; list order is the top-to-bottom layout order and the tail
        /// is where rows are evicted.
        /// </summary>
        private LinkedList<Chatting.NonPrivateMsgTemplateWrapper> m_cacheNonPrivateMsg;
        /// <summary>
        /// Pool of cleared row wrappers that AddMessage takes from before building a new one.
        /// </summary>
        private Queue<Chatting.NonPrivateMsgTemplateWrapper> m_cacheDeactivateNPM;
        /// <summary>
        /// Minimum seconds between releasing two queued messages.
        /// </summary>
        private float m_fMsgDataPopOutFreq = 0.75f;
        /// <summary>
        /// Holds the Time.time of the last release, not a delta; starting at 0 means nothing is
        /// released until Time.time passes 0.75.
        /// </summary>
        private float m_fDeltaTimeOfLastMsgPopOut = 0.0f;
        /// <summary>
        /// Buffer between the broadcast event and the throttled DeqMessageData.
        /// </summary>
        private Queue<Proto_S2C_Chat_Broadcast_channel_chat_info> m_cacheMsgDataQueue;

        /// <summary>
        /// Finds ChatView, MessageLayout, Grid and Template by name, so a prefab missing any of
        /// them ends in a null reference; the template is hidden because rows are built from it.
        /// </summary>
        public void Init(GameObject chatRoot)
        {
            m_fRearrangeFreq = ChatModel.MSG_REARRANGE_FREQ;

            m_kMessageCache = new Queue<GameObject>(m_iCacheSize);
            m_cacheNonPrivateMsg = new LinkedList<Chatting.NonPrivateMsgTemplateWrapper>();
            m_cacheDeactivateNPM = new Queue<Chatting.NonPrivateMsgTemplateWrapper>();

            m_kChatRoot = chatRoot;
            m_kChatRootTrans = chatRoot.GetComponent<RectTransform>();

            m_kChatViewTrans = m_kChatRootTrans.FindChild("ChatView") as RectTransform;
            // Adds UGUINOClick only when absent, so running Init again does not stack components.
            if (m_kChatViewTrans.gameObject.GetComponent<UGUINOClick>() == null)
                m_kChatViewTrans.gameObject.AddComponent<UGUINOClick>();

            m_kMessageLayoutTrans = m_kChatViewTrans.FindChild("MessageLayout") as RectTransform;

            m_kMessageGridTrans = m_kMessageLayoutTrans.FindChild("Grid") as RectTransform;

            m_kMessageTemplate = m_kMessageGridTrans.FindChild("Template").gameObject;
            m_kVerticalLayout = m_kMessageGridTrans.GetComponent<VerticalLayoutGroup>();

            m_kScrollRect = m_kMessageLayoutTrans.GetComponent<ScrollRect>();

            m_kMessageTemplate.SetActive(false);

            m_btnTalk = m_kChatRootTrans.FindChild("btnTalk").GetComponent<Button>();
            m_btnTalk.onClick.AddListener(OnTalkClick);
            m_btnOpenChatPanel = m_kChatRootTrans.FindChild("btnShowChat").gameObject.GetComponent<Button>();
            m_btnOpenChatPanel.onClick.AddListener(OnShowChat);

            m_cacheMsgDataQueue = new Queue<Proto_S2C_Chat_Broadcast_channel_chat_info>();
        }

        private void OnTalkClick()
        { }

        private void OnMessageClick()
        { }


        /// <summary>
        /// Guarded by m_bIsStartUp so a second call does not register handlers twice; it also
        /// starts a fill from the model's full message list.
        /// </summary>
        public void StartUp()
        {
            if (!m_bIsStartUp)
            {
                GameDispatcher.AddEventListener<Proto_S2C_Chat_Broadcast_channel_chat_info>(
                    CSharpGameEvent.C2C_CHAT_NONPRIVATE_MESSAGE, OnNonPrivateMsgArrive);

                GlobalTimer.Instance.update += this.OnTryRearrange;
                GlobalTimer.Instance.update += DeqMessageData;

                FillNonPrivateMessage();

                m_bIsStartUp = true;
            }
        }
        /// <summary>
        /// Undoes StartUp and also stops a fill still in progress; rows go back to the pool instead
        /// of being destroyed, so the next StartUp reuses them.
        /// </summary>
        public void Clear()
        {
            if (m_bIsStartUp)
            {
                GameDispatcher.RemoveEventListener<Proto_S2C_Chat_Broadcast_channel_chat_info>(
                    CSharpGameEvent.C2C_CHAT_NONPRIVATE_MESSAGE, OnNonPrivateMsgArrive);

                GlobalTimer.Instance.update -= this.OnTryRearrange;
                GlobalTimer.Instance.update -= DeqMessageData;
                GlobalTimer.Instance.update -= this.OnFillMessage;
                m_CurFillIter = null;

                // Each displayed wrapper is cleared and pooled before the list itself is emptied.
                for (var iter = m_cacheNonPrivateMsg.First; iter != null; iter = iter.Next)
                {
                    iter.Value.Clear();
                    m_cacheDeactivateNPM.Enqueue(iter.Value);
                }

                m_cacheNonPrivateMsg.Clear();
                // Queued messages not yet shown are dropped; the next StartUp refills from the
                // model's list instead.
                m_cacheMsgDataQueue.Clear();

                m_bIsStartUp = false;
            }
        }

        /// <summary>
        /// Only buffers the message; DeqMessageData decides when it appears.
        /// </summary>
        private void OnNonPrivateMsgArrive(Proto_S2C_Chat_Broadcast_channel_chat_info data)
        {
            m_cacheMsgDataQueue.Enqueue(data);
        }

        /// <summary>
        /// Releases at most one message per call, and only when more than m_fMsgDataPopOutFreq
        /// seconds of Time.time have passed since the last release, so three messages arriving
        /// together appear about 0.75 s apart.
        /// </summary>
        private void DeqMessageData(float dt)
        {
            if (m_cacheMsgDataQueue.Count > 0 && 
                    Time.time - m_fDeltaTimeOfLastMsgPopOut > m_fMsgDataPopOutFreq)
            {
                Proto_S2C_Chat_Broadcast_channel_chat_info data = m_cacheMsgDataQueue.Dequeue();
                AddMessage(data, MSG_ADD_TYPE.FRONT);
                m_bNeedRearrange = true;
                m_fDeltaTimeOfLastMsgPopOut = Time.time;
            }
        }


        /// <summary>
        /// StartUp and Clear each check m_bIsStartUp, so repeating the same value changes nothing
        /// beyond SetActive on the root.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value)
                StartUp();
            else
                Clear();

            m_kChatRoot.SetActive(value);
        }

        private void OnShowChat()
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                (int)(WindowID.WINDOW_CHAT_MINI), null);
        }

        /// <summary>
        /// Takes a pooled wrapper or builds one from the template under the grid, labels and
        /// colours it by channel, links it at the requested end of the row list, then trims the
        /// list back to five.
        /// </summary>
        public void AddMessage(Proto_S2C_Chat_Broadcast_channel_chat_info msg, 
            MSG_ADD_TYPE addType = MSG_ADD_TYPE.FRONT)
		{
            string sMsg = Chatting.NonPrivateMsgView.MessageConstructor(msg);
            GameObject goMsg = m_kMessageTemplate;
            Chatting.NonPrivateMsgTemplateWrapper templateWrapper;
            if (m_cacheDeactivateNPM.Count == 0)
            {
                // Not enough spaces, create new one
                templateWrapper = new Chatting.NonPrivateMsgTemplateWrapper();
                templateWrapper.InitData(goMsg);
                templateWrapper.RectTrans.SetParent(m_kMessageGridTrans, false);

                templateWrapper.Content.scrollRect = m_kScrollRect;
                templateWrapper.Content.OnClick = DataEntry.chatModel.OnChatMsgClick;
            }
            else
            {
                templateWrapper = m_cacheDeactivateNPM.Dequeue();
            }

            // set up channel type
            Text channel = templateWrapper.Channel;
            // Unknown channel types are labelled as world but TextColor is not set, so a reused
            // wrapper keeps its previous colour.
            switch (msg.channel_type)
            {
                case (int)(CHAT_CHANNEL.CHAT_CHANNEL_WORLD) :
                    channel.text = Chatting.NonPrivateMsgView.WorldChannel;
                    templateWrapper.TextColor = ColorManager.Instance.GetWordColorOutColor(WordColorOutColor.WORLD_CONTENT);
                    break;
                case (int)(CHAT_CHANNEL.CHAT_CHANNEL_TEAM) :
                    channel.text = Chatting.NonPrivateMsgView.TeamChannel;
                    templateWrapper.TextColor = ColorManager.Instance.GetWordColorOutColor(WordColorOutColor.TEAM_CONTENT);
                    break;
                case (int)(CHAT_CHANNEL.CHAT_CHANNEL_GUILD) :
                    channel.text = Chatting.NonPrivateMsgView.GuildChannel;
                    templateWrapper.TextColor = ColorManager.Instance.GetWordColorOutColor(WordColorOutColor.GUILD_CONTENT);
                    break;
                default:
                    channel.text = Chatting.NonPrivateMsgView.WorldChannel;
                    break;
            }

            switch (addType) 
            {
                case MSG_ADD_TYPE.FRONT:
                    m_cacheNonPrivateMsg.AddFirst(templateWrapper);
                    break;
                case MSG_ADD_TYPE.BACK:
                    m_cacheNonPrivateMsg.AddLast(templateWrapper);
                    break;
            }

            templateWrapper.Content.text = sMsg;
            templateWrapper.InitForUse(null);
            templateWrapper.Content.OnClick = DataEntry.chatModel.OnChatMsgClick;

            // The tail is removed in every case, so with BACK the row just appended is the one
            // evicted once five are shown, and a fill keeps only the first five model entries;
            // with FRONT the oldest row goes.
            if (m_cacheNonPrivateMsg.Count > 5)
            {
                Chatting.NonPrivateMsgTemplateWrapper wrapper = m_cacheNonPrivateMsg.Last.Value;
                wrapper.Clear();
                m_cacheDeactivateNPM.Enqueue(wrapper);
                m_cacheNonPrivateMsg.RemoveLast();
            }
        }

        /// <summary>
        /// Stacks rows from y = 0 in list order, each advanced by its text's preferred height plus
        /// m_fSpacing, and sizes row, content and channel to that height; the grid is at least as
        /// tall as the visible layout. For heights 20 and 30 the rows sit at 0 and 22 and curY ends
        /// at 54, so a 100-high layout keeps the grid at 100.
        /// </summary>
        public void RearrangeMessage()
        {
            float curY = 0.0f;
            for (var iter = m_cacheNonPrivateMsg.First; iter != null; iter = iter.Next)
            {
                // Rows left inactive become visible when they are first laid out.
                if (!iter.Value.Target.activeSelf)
                    iter.Value.Target.SetActive(true);


                RectTransform rect = iter.Value.RectTrans;
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, curY);
                rect.sizeDelta = new Vector2(rect.rect.width, iter.Value.Content.preferredHeight);

                RectTransform contentRect = iter.Value.ContentRectTrans;
                contentRect.sizeDelta = new Vector2(contentRect.rect.width, iter.Value.Content.preferredHeight);
                // Shifts the content down by half its preferred height within the row.
                contentRect.anchoredPosition = new Vector2(contentRect.anchoredPosition.x, -iter.Value.Content.preferredHeight / 2);

                RectTransform channelRect = iter.Value.ChannelRectTrans;
                channelRect.sizeDelta = new Vector2(channelRect.rect.width, iter.Value.Content.preferredHeight);

                curY += iter.Value.Content.preferredHeight + m_fSpacing;
            }

            if (curY < m_kMessageLayoutTrans.rect.height)
                curY = m_kMessageLayoutTrans.rect.height;

            m_kMessageGridTrans.sizeDelta = new Vector2(m_kMessageGridTrans.rect.width, curY);
        }

        /// <summary>
        /// Write-only flag that lets other code request a layout pass on the next eligible
        /// OnTryRearrange.
        /// </summary>
        public bool NeedRearrange
        {
            set
            {
                m_bNeedRearrange = value;
            }
        }
        /// <summary>
        /// Points the cursor at the head of the model's list and registers OnFillMessage; rows
        /// already shown are not reset first.
        /// </summary>
        public void FillNonPrivateMessage()
        {
            LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info> allNPM =
                DataEntry.chatModel.AllMsgList;
            m_CurFillIter = allNPM.First;

            GlobalTimer.Instance.update += this.OnFillMessage;
        }

        /// <summary>
        /// Adds up to m_iFillNPerFrame entries per tick at the back, lays out after every tick, and
        /// unregisters itself once the cursor runs past the last node; an empty list unregisters on
        /// the first tick.
        /// </summary>
        private void OnFillMessage(float dt)
        {
            for (int i = 0; i < m_iFillNPerFrame && m_CurFillIter != null;
                    ++i, m_CurFillIter = m_CurFillIter.Next)
            {
                AddMessage(m_CurFillIter.Value, MSG_ADD_TYPE.BACK);
            }

            RearrangeMessage();

            if (m_CurFillIter == null)
            {
                GlobalTimer.Instance.update -= this.OnFillMessage;
            }
        }

        /// <summary>
        /// Because the accumulator keeps growing while no layout is needed, the first request after
        /// a quiet spell is served on the very next tick.
        /// </summary>
        public void OnTryRearrange(float dt)
        {
            m_fDeltaTimeOfLastRearrange += dt;

            if (m_fDeltaTimeOfLastRearrange > m_fRearrangeFreq && 
                    m_bNeedRearrange)
            {
                RearrangeMessage();
                m_fDeltaTimeOfLastRearrange = 0.0f;
                m_bNeedRearrange = false;
            }
        }

    }
}
