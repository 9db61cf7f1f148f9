/*
 * Shows channel chat inside a chat panel in two layouts. Records whose channel_type is WORLD, TEAM
 * or GUILD become left or right speech bubbles with avatar, name and channel icon, and every other
 * channel becomes a single rich-text line with a channel label. Selecting a channel tab clears the
 * view, then OnFillMessage, hooked to the panel's onUpdate, copies that channel's stored list from
 * DataEntry.chatModel a few entries per frame. Live messages for the current channel are queued by
 * the event listener; DeqMessageData releases them one at a time and sets the flag that
 * OnTryRearrange checks before a throttled RearrangeMessage pass. Widgets are pooled: trimmed or
 * cleared wrappers go into per-kind queues and are reused before new ones are built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;
using Object = UnityEngine.Object;
using Engine;
using Engine.Utility;

namespace Chatting
{
    /// <summary>
    /// Holds no usable state until InitNonPrivateMsgView runs; the constructor does nothing, so
    /// every reference field is null before that call.
    /// </summary>
    public class NonPrivateMsgView
    {
        /// <summary>
        /// Vertical gap added after each single-line message in RearrangeMessage; two lines of text
        /// height 24 put the second at offset 44.
        /// </summary>
        private int m_iNonPrivateSpacing = 20;

        public NonPrivateMsgView()
        {

        }

        /// <summary>
        /// Upper bound on records OnFillMessage adds per frame; a 25-entry channel list fills over
        /// three frames (10, 10, 5).
        /// </summary>
        private readonly int m_iFillNPerFrame = 10;//非私聊频道每帧填充

        /// <summary>
        /// Starts true, so the first OnTryRearrange call after more than m_fRearrangeFreq seconds
        /// lays out once even before any message arrives.
        /// </summary>
        private bool m_bNeedRearrange = true;
        /// <summary>
        /// Minimum seconds of accumulated dt between two RearrangeMessage passes run by
        /// OnTryRearrange.
        /// </summary>
        private float m_fRearrangeFreq = 0.1f;
        /// <summary>
        /// Minimum gap, in Time.time seconds, between two messages released by DeqMessageData.
        /// </summary>
        private float m_fMsgDataPopOutFreq = 0.5f;

        /// <summary>
        /// Accumulates dt in OnTryRearrange and is reset only when a pass actually runs.
        /// </summary>
        private float m_fDeltaTimeOfLastRearrange = 0.0f;
        /// <summary>
        /// Time.time of the last released message; starting at 0, the first queued message goes out
        /// once the game clock passes 0.5 seconds.
        /// </summary>
        private float m_fDeltaTimeOfLastMsgPopOut = 0.0f;

        private ChatPanel m_kMainPanelRef;
        private RectTransform m_rectRootTrans;
        private RectTransform m_rectMessageRoot;

        /// <summary>
        /// Rich-text labels written into the single-line template's Channel text; AddMessage picks
        /// the my-team and system labels by channel type and falls back to the world label for any
        /// other channel.
        /// </summary>
        public static readonly string WorldChannel = "<color=#00FF00>[世界]</color>";
        public static readonly string MyTeamChannel = "<color=#E46D0A>[组队]</color>";
        public static readonly string GuildChannel = "<color=#00FFFF>[公会]</color>";
        public static readonly string TeamChannel = "<color=#FFFFFF>[队伍]</color>";
        public static readonly string SystemChannel = "<color=#FF0000>[系统]</color>";

        /// <summary>
        /// Static readonly fields initialize once, when the class is first used, so
        /// ColorManager.Instance must be able to answer at that moment; Color is a struct, so later
        /// changes inside ColorManager are not seen here.
        /// </summary>
        public static readonly Color WorldChannelColor = ColorManager.Instance.GetWordColorOutColor(WordColorOutColor.WORLD_CONTENT);
        public static readonly Color TeamChannelColor = ColorManager.Instance.GetWordColorOutColor(WordColorOutColor.TEAM_CONTENT);
        public static readonly Color GuildChannelColor = ColorManager.Instance.GetWordColorOutColor(WordColorOutColor.GUILD_CONTENT);
        public static readonly Color MyTeamChannelColor = ColorManager.Instance.GetWordColorOutColor(WordColorOutColor.MY_TEAM_CONTENT);
        public static readonly Color SystemChannelColor = ColorManager.Instance.GetWordColorOutColor(WordColorOutColor.SYSTEM_CONTENT);

        /// <summary>
        /// Rich-text color name placed around the sender link in both message constructors.
        /// </summary>
        private static readonly string ColorName = "yellow";

        private UnityEngine.UI.Toggle m_toggleAll;
        private UnityEngine.UI.Toggle m_toggleWorld;
        private UnityEngine.UI.Toggle m_toggleTeam;
        private UnityEngine.UI.Toggle m_toggleGuild;

        private GameObject m_kAllRedDot;
        private GameObject m_kWorldRedDot;
        private GameObject m_kTeamRedDot;
        private GameObject m_kGuildRedDot;

        /// <summary>
        /// Anchored position of the bubble frame captured at init; SetActive(true) restores it
        /// after SetActive(false) has moved the frame away.
        /// </summary>
        private Vector2 anchoredPosition;

        /// <summary>
        /// Every newly built wrapper's Content is given this one ScrollRect.
        /// </summary>
        private ScrollRect m_scrollRect;                                                        //需要和所有MessageContent配合出现

        /// <summary>
        /// Live messages for the current channel waiting to be shown; filled by
        /// OnNonPrivateMsgArrive, drained by DeqMessageData, emptied by SelectToggle on a channel
        /// change.
        /// </summary>
        private Queue<Proto_S2C_Chat_Broadcast_channel_chat_info> m_cacheMsgData;

        /// <summary>
        /// Must run once before SetActive, SelectToggle or any add or layout call. It resolves
        /// every child path under rectTrans and dereferences the results without checks, so a
        /// missing path such as messageFrame/PrivateMessageFrame throws here.
        /// </summary>
        public void InitNonPrivateMsgView(RectTransform rectTrans, ChatPanel mainPanelRef)
        {
            // 0 matches no tab index, so the first tab click always passes SelectToggle's
            // same-channel check.
            m_iCurrentChannel = 0;
            m_rectRootTrans = rectTrans;
            m_kMainPanelRef = mainPanelRef;

            // Tab objects are named 1 through 6; SelectToggle parses that name back into the
            // channel index, and missing tabs are skipped.
            for (int i = 1; i < 7; i++)
            {
                Transform temp = rectTrans.FindChild("ChannelList/ItemList/Grid/" + i);
                if (temp != null)
                {
                    UGUIEventHandler.AddListener(temp.gameObject, UGUIExtend.UGUIEventType.EU_POINTERUP, SelectToggle);
                }
            }

            m_cacheMsgData = new Queue<Proto_S2C_Chat_Broadcast_channel_chat_info>();
            // The PrivateFrame child of this object hosts the bubble layout used for WORLD, TEAM
            // and GUILD records; the height of this object is also the visible-area height that
            // RearrangeMessage uses for both layouts.
            m_rectMessageRoot = rectTrans.FindChild("messageFrame/PrivateMessageFrame") as RectTransform;

            m_rectPrivateFrame = m_rectMessageRoot.FindChild("PrivateFrame") as RectTransform;
            m_kPrivateMsgTemplateLeft = m_rectPrivateFrame.FindChild("PrivateChatTemplateLeft").gameObject;
            m_kPrivateMsgTemplateRight = m_rectPrivateFrame.FindChild("PrivateChatTemplateRight").gameObject;
            m_cacheDeactivePMTLeft = new Queue<PrivateMsgTemplateWrapper>();
            m_cacheDeactivePMTRight = new Queue<PrivateMsgTemplateWrapper>();
            m_cachePrivateMsg = new LinkedList<PrivateMsgTemplateWrapper>();

            //right content的
            m_fRightTemplateOriginAnchoredX = (m_kPrivateMsgTemplateRight.transform.GetChild(2) as RectTransform).anchoredPosition.x;
            // The left template's third child width caps bubble text width, and together with the
            // right template's third child x it fixes the right edge for right bubbles. Both
            // values are read before the templates are deactivated below.
            m_fMaxiumPreferredWidth = (m_kPrivateMsgTemplateLeft.transform.GetChild(2) as RectTransform).rect.width;

            // The templates stay as hidden originals; displayed messages are built from them
            // through the wrappers.
            m_kPrivateMsgTemplateLeft.SetActiveExt(false);
            m_kPrivateMsgTemplateRight.SetActiveExt(false);

            anchoredPosition = m_rectPrivateFrame.anchoredPosition;

            //非私聊
            m_rectNonPrivateFrame = rectTrans.FindChild("messageFrame/NonPrivateFrame") as RectTransform;
            // Pool of hidden single-line wrappers awaiting reuse.
            m_cacheDeactivateNPM = new Queue<NonPrivateMsgTemplateWrapper>();
            m_kNonPrivateMsgTemplate = m_rectNonPrivateFrame.FindChild("CommonChatTemplate").gameObject;
            m_kNonPrivateMsgTemplate.SetActiveExt(false);
            m_cacheNonPrivateMsg = new LinkedList<NonPrivateMsgTemplateWrapper>();

            //两个消息根节点互斥显示，所以有一个共用的ScrollRect
            m_scrollRect = rectTrans.FindChild("messageFrame").gameObject.GetComponent<ScrollRect>();

            // Only used to read the template's name and icon positions as a baseline; this wrapper
            // is never linked into the message lists.
            m_templateWrap = new PrivateMsgTemplateWrapper();
            m_templateWrap.InitData(m_kPrivateMsgTemplateRight);

            // RearrangeMessage offsets each bubble's name and icon from these baseline y values.
            nameRect = m_templateWrap.Name.GetComponent<RectTransform>();
            iconRect = m_templateWrap.TypeIcon.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Pointer-up handler for the channel tabs. The view is cleared and pending live messages
        /// are dropped before the new channel's stored list starts filling, so no widget or queued
        /// message of the old channel survives the switch.
        /// </summary>
        private void SelectToggle(UnityEngine.GameObject target, BaseEventData eventData)
        {
            // Throws if the tab name is not an integer; the tabs registered in
            // InitNonPrivateMsgView are named 1 to 6.
            int index = int.Parse(target.name);

            // Clicking the active tab keeps the current contents and any fill in progress.
            if (m_iCurrentChannel == index) return;

            Clear();
            m_cacheMsgData.Clear();

            FillNonPrivateMessage(index);

            DataEntry.chatModel.HaveNewNonPrivateMsg[index] = false;

            UpdateReminder();

            m_iCurrentChannel = index;

            // Bubble channels show the bubble frame and call SetDownMune with true and no text;
            // the my-team and system channels show the single-line frame and call it with false
            // and a notice. An index matching none of these leaves both frames as they were.
            if (index == CHAT_CHANNEL_ENUM.WORLD || index == CHAT_CHANNEL_ENUM.TEAM || index == CHAT_CHANNEL_ENUM.GUILD)
            {
                m_rectNonPrivateFrame.gameObject.SetActiveExt(false);
                m_rectMessageRoot.gameObject.SetActiveExt(true);
                m_kMainPanelRef.SetDownMune(true, "");
            }
            else if (index == CHAT_CHANNEL_ENUM.MY_TEAM)
            {
                m_rectNonPrivateFrame.gameObject.SetActiveExt(true);
                m_rectMessageRoot.gameObject.SetActiveExt(false);
                // This notice passes through UtilsForLua.Replace before display; the system notice
                // below is passed as written.
                string parmstr = UtilsForLua.Replace("组队频道中不能发言,点击组队信息中的@[申请入队]可快速加入队伍！");
                m_kMainPanelRef.SetDownMune(false, parmstr);
            }
            else if (index == CHAT_CHANNEL_ENUM.SYSTEM)
            {
                m_rectNonPrivateFrame.gameObject.SetActiveExt(true);
                m_rectMessageRoot.gameObject.SetActiveExt(false);
                m_kMainPanelRef.SetDownMune(false, "系统频道中不能发言,可查看系统提示信息记录！");
            }
        }

        /// <summary>
        /// Showing subscribes to live messages and restores the bubble frame position; hiding
        /// unsubscribes and parks that frame at (10000, 10000). The root object is toggled last,
        /// after both steps.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value)
            {
                StartListeners();
                m_rectPrivateFrame.anchoredPosition = anchoredPosition;
                UpdateReminder();
            }
            else
            {
                RemoveListeners();
                m_rectPrivateFrame.anchoredPosition = new Vector2(10000, 10000);
            }

            m_rectRootTrans.gameObject.SetActiveExt(value);
        }

        /// <summary>
        /// Each StartListeners is meant to be paired with one RemoveListeners; SetActive calls them
        /// on show and on hide.
        /// </summary>
        public void StartListeners()
        {
            GameDispatcher.AddEventListener<Proto_S2C_Chat_Broadcast_channel_chat_info>(CSharpGameEvent.C2C_CHAT_NONPRIVATE_MESSAGE, OnNonPrivateMsgArrive);
        }

        public void RemoveListeners()
        {
            GameDispatcher.RemoveEventListener<Proto_S2C_Chat_Broadcast_channel_chat_info>(CSharpGameEvent.C2C_CHAT_NONPRIVATE_MESSAGE, OnNonPrivateMsgArrive);
        }

        /// <summary>
        /// Builds the single-line text. For a sender id other than 0 it prepends a link whose href
        /// carries playerId, id, name, proto id and level, wrapping the bracketed name in yellow;
        /// records with id 0 get only the content. Example: id 42, name Mage, proto 3, level 10,
        /// content hi gives &lt;a
        /// href=playerId,42,Mage,3,10&gt;&lt;color=yellow&gt;[Mage]&lt;/color&gt;&lt;/a&gt;: hi.
        /// </summary>
        public static string MessageConstructorForChatEntrance(Proto_S2C_Chat_Broadcast_channel_chat_info chatInfo)
        {
            StringBuilder sb = new StringBuilder();

            if (chatInfo.send_roleid != 0)
            {
                sb.Append("<a href=playerId,");
                sb.Append(chatInfo.send_roleid + "," + chatInfo.send_role_name + "," + chatInfo.send_proto_id + "," + chatInfo.send_role_lv);
                sb.Append("><color=");
                sb.Append(ColorName);
                sb.Append(">[");
                sb.Append(chatInfo.send_role_name);
                sb.Append("]</color></a>: ");
            }

            sb.Append(chatInfo.msg_content);

            return sb.ToString();
        }

        /// <summary>
        /// Bubble variant: the link and color tags wrap no text, so only msg_content is visible,
        /// and the sender name comes from the wrapper's Name field set in AddMessage. The same
        /// example gives &lt;a
        /// href=playerId,42,Mage,3,10&gt;&lt;color=yellow&gt;&lt;/color&gt;&lt;/a&gt;hi.
        /// </summary>
        public static string MessageConstructor(Proto_S2C_Chat_Broadcast_channel_chat_info chatInfo)
        {
            StringBuilder sb = new StringBuilder();

            if (chatInfo.send_roleid != 0)
            {
                sb.Append("<a href=playerId,");
                sb.Append(chatInfo.send_roleid + "," + chatInfo.send_role_name + "," + chatInfo.send_proto_id + "," + chatInfo.send_role_lv);
                sb.Append("><color=");
                sb.Append(ColorName);
                sb.Append(">");
                sb.Append("</color></a>");
            }

            sb.Append(chatInfo.msg_content);

            return sb.ToString();
        }

        /// <summary>
        /// Returns a ready wrapper for the given side. It reuses one from that side's pool when
        /// possible; otherwise it builds one from the hidden template and parents it under the
        /// bubble frame without keeping world position.
        /// </summary>
        private PrivateMsgTemplateWrapper GetWrappedTemplate(PRIVATE_MSG_TYPE type)
        {
            GameObject kTemplate = null;

            switch (type)
            {
                case PRIVATE_MSG_TYPE.LEFT:
                    kTemplate = m_kPrivateMsgTemplateLeft;
                    break;
                case PRIVATE_MSG_TYPE.RIGHT:
                    kTemplate = m_kPrivateMsgTemplateRight;
                    break;
                default:
                    kTemplate = m_kPrivateMsgTemplateLeft;
                    break;
            }

            PrivateMsgTemplateWrapper wrap = null;

            // Pool choice has to match how Clear and AddMessage return wrappers, which they do by
            // MSG_TYPE; other types use the left template and the left pool.
            switch (type)
            {
                case PRIVATE_MSG_TYPE.LEFT:
                    if (m_cacheDeactivePMTLeft.Count == 0)
                    {
                        wrap = new PrivateMsgTemplateWrapper();
                        wrap.InitData(kTemplate);
                        wrap.RectTrans.SetParentExt(m_rectPrivateFrame, false);
                        wrap.Content.scrollRect = m_scrollRect;
                    }
                    else
                    {
                        wrap = m_cacheDeactivePMTLeft.Dequeue();
                    }
                    break;
                case PRIVATE_MSG_TYPE.RIGHT:
                    if (m_cacheDeactivePMTRight.Count == 0)
                    {
                        wrap = new PrivateMsgTemplateWrapper();
                        wrap.InitData(kTemplate);
                        wrap.RectTrans.SetParentExt(m_rectPrivateFrame, false);
                        wrap.Content.scrollRect = m_scrollRect;
                    }
                    else
                    {
                        wrap = m_cacheDeactivePMTRight.Dequeue();
                    }
                    break;
                default:
                    if (m_cacheDeactivePMTLeft.Count == 0)
                    {
                        wrap = new PrivateMsgTemplateWrapper();
                        wrap.InitData(kTemplate);
                        wrap.RectTrans.SetParentExt(m_rectPrivateFrame, false);
                    }
                    else
                    {
                        wrap = m_cacheDeactivePMTLeft.Dequeue();
                    }
                    break;
            }

            // Stored so the wrapper can later be returned to the matching side's pool.
            wrap.MSG_TYPE = type;

            return wrap;
        }

        /// <summary>
        /// Turns one chat record into a widget and links it at the front or back of the matching
        /// display list. WORLD, TEAM and GUILD records become bubbles in m_cachePrivateMsg, and
        /// every other channel type becomes a single line in m_cacheNonPrivateMsg. Either list is
        /// trimmed from its tail once it exceeds its ChatModel limit. No layout happens here;
        /// callers trigger RearrangeMessage afterwards.
        /// </summary>
        public void AddMessage(Proto_S2C_Chat_Broadcast_channel_chat_info data, PRIVATE_MSG_TYPE msgType, MSG_ADD_TYPE msgAddType = MSG_ADD_TYPE.FRONT)
        {
            string msg;
            if (data.channel_type == CHAT_CHANNEL_ENUM.WORLD || data.channel_type == CHAT_CHANNEL_ENUM.TEAM || data.channel_type == CHAT_CHANNEL_ENUM.GUILD)
            {
                msg = MessageConstructor(data);

                // Same comma-separated sender data as the link href, written into the avatar's
                // param Text so a head click can read which sender was clicked.
                string param = "playerId" + "," + data.send_roleid + "," + data.send_role_name + "," + data.send_proto_id + "," + data.send_role_lv;

                // Linked into the list before its fields are filled, so the trim check below
                // already counts it.
                PrivateMsgTemplateWrapper wrap = GetWrappedTemplate(msgType);
                switch (msgAddType)
                {
                    case MSG_ADD_TYPE.FRONT:
                        m_cachePrivateMsg.AddFirst(wrap);
                        break;
                    case MSG_ADD_TYPE.BACK:
                        m_cachePrivateMsg.AddLast(wrap);
                        break;
                }

                //设置预设属性
                //======start========
                string iconpath = "";

                // Picks the type icon sprite name per channel; channels without their own case use
                // the world icon.
                switch (data.channel_type)
                {
                    case CHAT_CHANNEL_ENUM.ALL:
                        iconpath = "shijie";
                        break;
                    case CHAT_CHANNEL_ENUM.WORLD:
                        iconpath = "shijie";
                        break;
                    case CHAT_CHANNEL_ENUM.TEAM:
                        iconpath = "duiwu";
                        break;
                    case CHAT_CHANNEL_ENUM.GUILD:
                        iconpath = "gonghui";
                        break;
                    default:
                        iconpath = "shijie";
                        break;
                }

                wrap.text = msg;
                wrap.InitForUse(null);

                wrap.Content.OnClick = DataEntry.chatModel.OnChatMsgClick;
                wrap.AvatarIconRootTrans.FindChild("param").GetComponent<Text>().text = param;
                UGUIEventHandler.AddButtonListenerForCSharp(wrap.AvatarIconRootTrans.GetComponent<Button>(), OnHeadClick);

                // The avatar sprite name is head followed by the sender's proto id, for example
                // head3.
                SpriteManager.Instance.SetImage(wrap.AvatarIcon, "head" + data.send_proto_id, false);

                if (wrap.TypeIcon != null)
                {
                    SpriteManager.Instance.SetImage(wrap.TypeIcon, iconpath, false);
                }

                wrap.Name.text = data.send_role_name;
                wrap.Name.color = Color.yellow;

                //======end========

                if (m_cachePrivateMsg.Count > ChatModel.PRIVATE_CHAT_MSG_LIMIT)
                {
                    // With FRONT inserts the tail holds the oldest bubble. With BACK inserts
                    // during OnFillMessage the tail is the bubble just added, so once the limit is
                    // reached each further filled entry is dropped straight away; with a limit of
                    // 50, a 60-record list keeps its first 50.
                    PrivateMsgTemplateWrapper target = m_cachePrivateMsg.Last.Value;
                    target.Clear();

                    switch (target.MSG_TYPE)
                    {
                        case PRIVATE_MSG_TYPE.LEFT:
                            m_cacheDeactivePMTLeft.Enqueue(target);
                            break;
                        case PRIVATE_MSG_TYPE.RIGHT:
                            m_cacheDeactivePMTRight.Enqueue(target);
                            break;
                    }

                    // Unlinking after pooling brings Count back to the limit.
                    m_cachePrivateMsg.RemoveLast();
                }
            }
            else
            {
                msg = MessageConstructorForChatEntrance(data);

                GameObject kTemplate = m_kNonPrivateMsgTemplate;
                NonPrivateMsgTemplateWrapper wrap;
                // Reuses a pooled single line when one is available; new ones are parented under
                // the single-line frame and get the shared ScrollRect.
                if (m_cacheDeactivateNPM.Count == 0)
                {
                    wrap = new NonPrivateMsgTemplateWrapper();
                    wrap.InitData(kTemplate);
                    wrap.RectTrans.SetParent(m_rectNonPrivateFrame, false);
                    wrap.Content.scrollRect = m_scrollRect;
                }
                else
                {
                    wrap = m_cacheDeactivateNPM.Dequeue();
                }

                // The Channel text carries the rich-text label chosen by channel type.
                Text targetText = wrap.Channel;

                switch (data.channel_type)
                {
                    case CHAT_CHANNEL_ENUM.MY_TEAM:
                        targetText.text = MyTeamChannel;
                        break;
                    case CHAT_CHANNEL_ENUM.SYSTEM:
                        targetText.text = SystemChannel;
                        break;
                    default:
                        targetText.text = WorldChannel;
                        break;
                }

                switch (msgAddType)
                {
                    case MSG_ADD_TYPE.FRONT:
                        m_cacheNonPrivateMsg.AddFirst(wrap);
                        break;
                    case MSG_ADD_TYPE.BACK:
                        m_cacheNonPrivateMsg.AddLast(wrap);
                        break;
                }

                wrap.text = msg;
                wrap.InitForUse(null);

                wrap.Content.OnClick = DataEntry.chatModel.OnChatMsgClick;

                // Same tail trim as in the bubble branch, checked against
                // NON_PRIVATE_CHAT_MSG_LIMIT.
                if (m_cacheNonPrivateMsg.Count > ChatModel.NON_PRIVATE_CHAT_MSG_LIMIT)
                {
                    NonPrivateMsgTemplateWrapper target = m_cacheNonPrivateMsg.Last.Value;
                    target.Clear();

                    m_cacheDeactivateNPM.Enqueue(target);
                    m_cacheNonPrivateMsg.RemoveLast();
                }
            }
        }

        /// <summary>
        /// Forwards avatar button clicks; the clicked GameObject carries the param text set in
        /// AddMessage.
        /// </summary>
        void OnHeadClick(GameObject go)
        {
            DataEntry.chatModel.OnHeadClick(go);
        }

        /// <summary>
        /// Returns every displayed wrapper of both layouts to its pool and empties both lists. It
        /// does not touch m_cacheMsgData or the fill cursor, so SelectToggle empties the queue
        /// itself.
        /// </summary>
        public void Clear()
        {
            m_bHaveMsgInFrame = false;

            // Enqueuing during the walk does not disturb it, because only the linked list is
            // iterated and that list is emptied after both loops.
            for (LinkedListNode<PrivateMsgTemplateWrapper> iter = m_cachePrivateMsg.First; iter != null; iter = iter.Next)
            {
                iter.Value.Clear();

                if (iter.Value.MSG_TYPE == PRIVATE_MSG_TYPE.LEFT)
                {
                    m_cacheDeactivePMTLeft.Enqueue(iter.Value);
                }
                else if (iter.Value.MSG_TYPE == PRIVATE_MSG_TYPE.RIGHT)
                {
                    m_cacheDeactivePMTRight.Enqueue(iter.Value);
                }
            }

            for (LinkedListNode<NonPrivateMsgTemplateWrapper> iter = m_cacheNonPrivateMsg.First; iter != null; iter = iter.Next)
            {
                iter.Value.Clear();
                m_cacheDeactivateNPM.Enqueue(iter.Value);
            }

            m_cacheNonPrivateMsg.Clear();
            m_cachePrivateMsg.Clear();
        }

        /// <summary>
        /// Channel index shared by the layout switch in RearrangeMessage and the filter in
        /// OnNonPrivateMsgArrive; setting it neither refills nor lays out.
        /// </summary>
        public int CurrentChannel
        {
            get
            {
                return m_iCurrentChannel;
            }
            set
            {
                m_iCurrentChannel = value;
            }
        }

        private int m_iCurrentChannel;

        /// <summary>
        /// Cursor into the model's stored list for the channel being filled; null means filling has
        /// finished.
        /// </summary>
        private LinkedListNode<Proto_S2C_Chat_Broadcast_channel_chat_info> m_CurFillIter;

        /// <summary>
        /// Points the cursor at the first stored record of the chosen channel and hooks
        /// OnFillMessage to the panel's update; -1 and any index without a case use AllMsgList.
        /// </summary>
        public void FillNonPrivateMessage(int currentChannel)
        {
            m_iCurrentChannel = currentChannel;

            LinkedList<Proto_S2C_Chat_Broadcast_channel_chat_info> list = null;
            switch (currentChannel)
            {
                default:
                case -1:
                    list = DataEntry.chatModel.AllMsgList;
                    break;
                case CHAT_CHANNEL_ENUM.WORLD:
                    list = DataEntry.chatModel.WorldMsgList;
                    break;
                case CHAT_CHANNEL_ENUM.TEAM:
                    list = DataEntry.chatModel.TeamMsgList;

                    break;
                case CHAT_CHANNEL_ENUM.GUILD:
                    list = DataEntry.chatModel.GuildMsgList;
                    break;
                case CHAT_CHANNEL_ENUM.MY_TEAM:
                    list = DataEntry.chatModel.TeamBroadMsgList;
                    break;
                case CHAT_CHANNEL_ENUM.SYSTEM:
                    list = DataEntry.chatModel.SystemMsgList;
                    break;
            }

            // An empty list leaves the cursor null, so the first OnFillMessage adds nothing, lays
            // out once and unhooks itself.
            m_CurFillIter = list.First;

            m_kMainPanelRef.onUpdate += OnFillMessage;//这个设计是有必要的，不能让所有消息都瞬间加载进来，可能会造成一帧的卡顿
        }

        /// <summary>
        /// Per-frame fill step: adds up to m_iFillNPerFrame records to the back of the display
        /// list, with the local role's own messages on the right and others on the left, then lays
        /// out at once instead of waiting for OnTryRearrange.
        /// </summary>
        void OnFillMessage(float dt)
        {
            // The cursor advances in the for-increment, so after the loop it points at the first
            // record not yet added.
            for (int i = 0; (i < m_iFillNPerFrame && m_CurFillIter != null); i++, m_CurFillIter = m_CurFillIter.Next)
            {
                if (m_CurFillIter.Value.send_roleid == DataEntry.roleModel.RoleId)
                {
                    AddMessage(m_CurFillIter.Value, PRIVATE_MSG_TYPE.RIGHT, MSG_ADD_TYPE.BACK);
                }
                else
                {
                    AddMessage(m_CurFillIter.Value, PRIVATE_MSG_TYPE.LEFT, MSG_ADD_TYPE.BACK);
                }
            }

            RearrangeMessage(true);

            // Unhooks only after the pass that reaches the end, so the last partial batch is laid
            // out before the handler is removed.
            if (m_CurFillIter == null)
            {
                m_kMainPanelRef.onUpdate -= OnFillMessage;
            }
        }

        /// <summary>
        /// Stacks the displayed widgets of the current channel along y starting at 0, sizes each
        /// widget only once, then sizes the containing frame to fit. Channels 1, 2 and 3 use the
        /// bubble list, 5 and 6 use the single-line list, and any other value lays out nothing.
        /// </summary>
        public void RearrangeMessage(bool forceRollToBottom = false)
        {
            //暂时借用它做初始位置来调节整体显示区域的上下
            float fHeight = 0;
            float extraRect = m_fTopPadding + m_fBottomPadding;//sizeDelta只是content的大小，文本周边的bg空间在此计算         
                                                            
            // Fixed right edge for right-side bubbles; a template x of 50 and a maximum width of
            // 300 give 350.
            float originRightPos = m_fRightTemplateOriginAnchoredX + m_fMaxiumPreferredWidth;

            if (m_iCurrentChannel == 1 || m_iCurrentChannel == 3 || m_iCurrentChannel == 2)//私聊
            {
                for (LinkedListNode<PrivateMsgTemplateWrapper> iter = m_cachePrivateMsg.First; iter != null; iter = iter.Next)
                {
                    //设置根节点位置
                    RectTransform RectTrans = iter.Value.RectTrans;

                    //调整图标和角色名的位置
                    float nameXRevise = -15.3f;
                    // Name and icon x per side: left bubbles use 10 and -99, right bubbles use
                    // -15.3 and 96.
                    float iconXRevise = 96;
                    if (iter.Value.MSG_TYPE == PRIVATE_MSG_TYPE.LEFT)//改变左边
                    {
                        nameXRevise = 10;
                        iconXRevise = -99;
                    }
                    else//改变右边
                    {
                        nameXRevise = -15.3f;
                        iconXRevise = 96;
                    }

                    float minusY = iter.Value.Content.preferredHeight;
                    if (iter.Next != null)
                    {
                        // The gap after this bubble depends on its text height and the next
                        // bubble's, and the first matching row wins: 45 and 70 hit the under-60
                        // and under-80 row and give 30. If either height is 160 or more, or this
                        // is the last bubble, no row matches and m_iPrivateSpacing keeps the value
                        // it carried from the previous bubble or call.
                        if (iter.Value.Content.preferredHeight < 30 && iter.Next.Value.Content.preferredHeight < 30) { m_iPrivateSpacing = 0; }
                        else if (iter.Value.Content.preferredHeight < 30 && iter.Next.Value.Content.preferredHeight < 60) { m_iPrivateSpacing = 10; }
                        else if (iter.Value.Content.preferredHeight < 30 && iter.Next.Value.Content.preferredHeight < 80) { m_iPrivateSpacing = 25; }
                        else if (iter.Value.Content.preferredHeight < 30 && iter.Next.Value.Content.preferredHeight < 160) { m_iPrivateSpacing = 35; }

                        else if (iter.Value.Content.preferredHeight < 60 && iter.Next.Value.Content.preferredHeight < 30) { m_iPrivateSpacing = 0; }
                        else if (iter.Value.Content.preferredHeight < 60 && iter.Next.Value.Content.preferredHeight < 60) { m_iPrivateSpacing = 10; }
                        else if (iter.Value.Content.preferredHeight < 60 && iter.Next.Value.Content.preferredHeight < 80) { m_iPrivateSpacing = 30; }
                        else if (iter.Value.Content.preferredHeight < 60 && iter.Next.Value.Content.preferredHeight < 160) { m_iPrivateSpacing = 35; }

                        else if (iter.Value.Content.preferredHeight < 80 && iter.Next.Value.Content.preferredHeight < 30) { m_iPrivateSpacing = 0; }
                        else if (iter.Value.Content.preferredHeight < 80 && iter.Next.Value.Content.preferredHeight < 60) { m_iPrivateSpacing = 10; }
                        else if (iter.Value.Content.preferredHeight < 80 && iter.Next.Value.Content.preferredHeight < 80) { m_iPrivateSpacing = 30; }
                        else if (iter.Value.Content.preferredHeight < 80 && iter.Next.Value.Content.preferredHeight < 160) { m_iPrivateSpacing = 35; }

                        else if (iter.Value.Content.preferredHeight < 160 && iter.Next.Value.Content.preferredHeight < 30) { m_iPrivateSpacing = 10; }
                        else if (iter.Value.Content.preferredHeight < 160 && iter.Next.Value.Content.preferredHeight < 60) { m_iPrivateSpacing = 20; }
                        else if (iter.Value.Content.preferredHeight < 160 && iter.Next.Value.Content.preferredHeight < 80) { m_iPrivateSpacing = 30; }
                        else if (iter.Value.Content.preferredHeight < 160 && iter.Next.Value.Content.preferredHeight < 160) { m_iPrivateSpacing = 35; }
                    }

                    // Three fixed row heights: under 60 uses 85, under 80 uses 95, and anything
                    // taller uses 108. The root sits at the running offset plus that height, and
                    // for the two taller rows the name and icon shift by (height - 85) / 2 from
                    // the baseline, which is 5 for 95 and 11.5 for 108.
                    if (minusY < 60)
                    {
                        minusY = 85;                                                       //model高度
                        RectTrans.anchoredPosition = new Vector2(RectTrans.anchoredPosition.x, fHeight + minusY);
                    }
                    else if (minusY < 80)
                    {
                        minusY = 95;
                        RectTrans.anchoredPosition = new Vector2(RectTrans.anchoredPosition.x, fHeight + minusY);
                        iter.Value.Name.GetComponent<RectTransform>().anchoredPosition = new Vector2(nameXRevise, nameRect.anchoredPosition.y + ((minusY - 85) / 2));
                        iter.Value.TypeIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(iconXRevise, iconRect.anchoredPosition.y + ((minusY - 85) / 2));
                    }
                    else
                    {
                        minusY = 108.0f;
                        RectTrans.anchoredPosition = new Vector2(RectTrans.anchoredPosition.x, fHeight + minusY);
                        iter.Value.Name.GetComponent<RectTransform>().anchoredPosition = new Vector2(nameXRevise, nameRect.anchoredPosition.y + ((minusY - 85) / 2));
                        iter.Value.TypeIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(iconXRevise, iconRect.anchoredPosition.y + ((minusY - 85) / 2));
                    }

                    RectTransform t_trans = iter.Value.ContentRectTrans;

                    //设置预设大小
                    //======start========
                    if (iter.Value.NeedToReSize)
                    {
                        // Sizing runs once per wrapper, guarded by NeedToReSize; the root gets the
                        // row height plus top padding and the content rect gets the row height.
                        RectTrans.sizeDelta = new Vector2(RectTrans.rect.width, minusY + m_fTopPadding);
                        t_trans.sizeDelta = new Vector2(t_trans.rect.width, minusY);

                        // Background height is text height plus both paddings plus 5, capped at
                        // 110, so 70 gives 75 and 120 gives 110. Width is the text width capped at
                        // m_fMaxiumPreferredWidth plus m_fTextBGWidthExtend, so with a cap of 300,
                        // 200 gives 235 and 400 gives 335.
                        float t_fbgHeight = iter.Value.Content.preferredHeight + extraRect + 5.0f;
                        if (t_fbgHeight > 110)
                        {
                            t_fbgHeight = 110;
                        }
                        if (iter.Value.Content.preferredWidth > m_fMaxiumPreferredWidth)
                        {
                            iter.Value.TextBgTrans.sizeDelta = new Vector2(m_fMaxiumPreferredWidth + m_fTextBGWidthExtend, t_fbgHeight);
                        }
                        else
                        {
                            iter.Value.TextBgTrans.sizeDelta = new Vector2(iter.Value.Content.preferredWidth + m_fTextBGWidthExtend, t_fbgHeight);
                        }

                        // Later passes only reposition this wrapper until the flag is set again.
                        iter.Value.NeedToReSize = false;
                    }
                    //=======end=========

                    if (iter.Value.MSG_TYPE == PRIVATE_MSG_TYPE.RIGHT)
                    {
                        // Right bubbles keep their right edge at originRightPos: with an edge of
                        // 350, a 120-wide text starts at x 230, and text at or over the cap starts
                        // at the template x.
                        if (iter.Value.Content.preferredWidth < m_fMaxiumPreferredWidth)//右边统一预设固定位置
                        {
                            float x = originRightPos - iter.Value.Content.preferredWidth;
                            iter.Value.ContentRectTrans.anchoredPosition = new Vector2(x, t_trans.anchoredPosition.y);
                        }
                        else
                        {
                            iter.Value.ContentRectTrans.anchoredPosition = new Vector2(m_fRightTemplateOriginAnchoredX, t_trans.anchoredPosition.y);
                        }
                    }

                    iter.Value.SetTemplateActive(true);
                    // Advances by the root's current rect height plus the gap chosen above.
                    fHeight += RectTrans.rect.height + m_iPrivateSpacing;
                }

                //高度修正
                //根节点只在这里设置
                //======start========

                if (fHeight < m_rectMessageRoot.rect.height)
                {
                    // The frame is never shorter than the visible area, and content taller than
                    // that gets 30 extra. With a visible height of 600, a total of 450 gives 600
                    // and a total of 900 gives 930.
                    fHeight = m_rectMessageRoot.rect.height;
                    m_rectPrivateFrame.sizeDelta = new Vector2(m_rectPrivateFrame.rect.width, fHeight);
                }
                else
                {
                    m_rectPrivateFrame.sizeDelta = new Vector2(m_rectPrivateFrame.rect.width, fHeight + 30.0f);//补上完整底边修正 
                }

                //========end=========
            }
            else if (m_iCurrentChannel == 5 || m_iCurrentChannel == 6)//非私聊，布局和私聊布局不兼容，所以需要分开处理
            {
                // Single lines: each root sits at the running offset and its content is shifted
                // down by half its text height. Root, content and channel label take the text
                // height once per wrapper.
                for (LinkedListNode<NonPrivateMsgTemplateWrapper> iter = m_cacheNonPrivateMsg.First; iter != null; iter = iter.Next)
                {
                    // Inactive wrappers are switched on here; the bubble branch uses
                    // SetTemplateActive instead.
                    if (!iter.Value.Target.activeSelf)
                        iter.Value.Target.SetActiveExt(true);

                    //设置根节点位置
                    RectTransform RectTrans = iter.Value.RectTrans;

                    RectTrans.anchoredPosition = new Vector2(RectTrans.anchoredPosition.x, fHeight);

                    RectTransform t_trans = iter.Value.ContentRectTrans;

                    // A text height of 40 puts the content at y -20.
                    t_trans.anchoredPosition = new Vector2(t_trans.anchoredPosition.x, -iter.Value.Content.preferredHeight / 2);

                    //中间频道栏
                    RectTransform channelTrans = iter.Value.ChannelRectTrans;

                    //设置预设大小
                    //======start========
                    if (iter.Value.NeedToReSize)
                    {
                        RectTrans.sizeDelta = new Vector2(RectTrans.rect.width, iter.Value.Content.preferredHeight);
                        t_trans.sizeDelta = new Vector2(t_trans.rect.width, iter.Value.Content.preferredHeight);
                        channelTrans.sizeDelta = new Vector2(channelTrans.rect.width, iter.Value.Content.preferredHeight);

                        iter.Value.NeedToReSize = false;
                    }
                    //=======end=========

                    fHeight += iter.Value.Content.preferredHeight + m_iNonPrivateSpacing;
                }

                //高度修正
                //根节点只在这里设置
                //======start========

                if (fHeight < m_rectMessageRoot.rect.height)
                    fHeight = m_rectMessageRoot.rect.height;

                // Frame height is the stacked total, but at least the visible height, with no
                // extra margin: three lines of 24 total 132, so a 600 visible area keeps 600.
                m_rectNonPrivateFrame.sizeDelta = new Vector2(m_rectNonPrivateFrame.rect.width, fHeight);
            }
        }

        /// <summary>
        /// Throttled layout: RearrangeMessage runs only when the flag is set and more than
        /// m_fRearrangeFreq seconds of dt have built up since the last pass. The timer keeps
        /// growing while the flag is false, so the first request after a quiet spell is served on
        /// the very next call.
        /// </summary>
        public void OnTryRearrange(float dt)
        {
            m_fDeltaTimeOfLastRearrange += dt;
            if (m_fDeltaTimeOfLastRearrange > m_fRearrangeFreq && m_bNeedRearrange)
            {
                RearrangeMessage();
                m_fDeltaTimeOfLastRearrange = 0.0f;
                m_bNeedRearrange = false;
            }
        }

        /// <summary>
        /// Write-only switch that lets other code request a layout pass from OnTryRearrange.
        /// </summary>
        public bool NeedReArrange
        {
            set
            {
                m_bNeedRearrange = value;
            }
        }

        /// <summary>
        /// Live message handler; only records whose channel_type equals CurrentChannel are queued,
        /// and records for other channels are not shown here on arrival.
        /// </summary>
        private void OnNonPrivateMsgArrive(Proto_S2C_Chat_Broadcast_channel_chat_info data)
        {
            //此链表用于队列中消息的刷新弹出
            if (data.channel_type == this.CurrentChannel)
            {
                m_cacheMsgData.Enqueue(data);
            }

            UpdateReminder();
        }
        
        /// <summary>
        /// Releases at most one queued message per call, and no more often than every
        /// m_fMsgDataPopOutFreq seconds of Time.time, adding it at the front of the display list.
        /// Three messages queued at time 10, with the last release at 9, go out at the calls just
        /// after 10, 10.5 and 11.
        /// </summary>
        public void DeqMessageData(float dt)
        {
            if (m_cacheMsgData.Count > 0 && (Time.time - m_fDeltaTimeOfLastMsgPopOut > m_fMsgDataPopOutFreq))
            {
                Proto_S2C_Chat_Broadcast_channel_chat_info data = m_cacheMsgData.Dequeue();

                // Own messages go on the right, as in OnFillMessage.
                if (data.send_roleid == DataEntry.roleModel.RoleId)
                {
                    AddMessage(data, PRIVATE_MSG_TYPE.RIGHT, MSG_ADD_TYPE.FRONT);
                }
                else
                {
                    AddMessage(data, PRIVATE_MSG_TYPE.LEFT, MSG_ADD_TYPE.FRONT);
                }

                // Layout is left to OnTryRearrange rather than run here.
                m_bNeedRearrange = true;

                m_fDeltaTimeOfLastMsgPopOut = Time.time;
            }
        }

        UnityEngine.UI.Toggle m_toggleWorlds;

        /// <summary>
        /// Both paddings are zero, so extraRect is 0 and bubble roots get exactly the row height.
        /// </summary>
        private float m_fTopPadding = 0.0f;
        private float m_fBottomPadding = 0.0f;
        /// <summary>
        /// A 200-wide text gets a 235-wide background.
        /// </summary>
        private float m_fTextBGWidthExtend = 35.0f;         //背景框的宽度变动，一般是在文字原始宽度上添加这个数值构成的

        ///
        /// Private
        /// 
        private float m_iPrivateSpacing = 0.0f;             //模型间的空隙
        private bool m_bHaveMsgInFrame = false;

        //===================非私聊频道==============
        private Queue<NonPrivateMsgTemplateWrapper> m_cacheDeactivateNPM;

        private RectTransform m_rectNonPrivateFrame;//包容着所有消息模型的预设

        private GameObject m_kNonPrivateMsgTemplate;

        /// <summary>
        /// Displayed single lines, in the same order rule as m_cachePrivateMsg.
        /// </summary>
        private LinkedList<NonPrivateMsgTemplateWrapper> m_cacheNonPrivateMsg;
        //========================================

        //===================私聊频道==============

        private RectTransform m_rectPrivateFrame;//包容着所有消息模型的预设

        private GameObject m_kPrivateMsgTemplateLeft;
        private GameObject m_kPrivateMsgTemplateRight;

        /// <summary>
        /// Hidden bubbles awaiting reuse, kept per side because left and right bubbles come from
        /// different templates.
        /// </summary>
        private Queue<PrivateMsgTemplateWrapper> m_cacheDeactivePMTLeft;
        private Queue<PrivateMsgTemplateWrapper> m_cacheDeactivePMTRight;

        /// <summary>
        /// Displayed bubbles in display order: the head is laid out at offset 0 and receives live
        /// messages, and the tail is trimmed.
        /// </summary>
        private LinkedList<PrivateMsgTemplateWrapper> m_cachePrivateMsg;

        private PrivateMsgTemplateWrapper m_templateWrap;

        /// <summary>
        /// Baseline name and icon rects of the right template; RearrangeMessage uses only their y
        /// values.
        /// </summary>
        private RectTransform nameRect;
        private RectTransform iconRect;

        private float m_fRightTemplateOriginAnchoredX;
        private float m_fMaxiumPreferredWidth;
        //========================================
        
        private void UpdateReminder()
        {
        }
    }
}
