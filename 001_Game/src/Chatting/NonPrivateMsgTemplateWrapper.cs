/*
 * One line of channel chat made from the "CommonChatTemplate" prefab, as PrivateMsgTemplateWrapper
 * makes a private message: InitData clones the template and finds its "channel" label (the channel's
 * tag) and its "content" RichText (the message). Setting text marks the line for resizing, which the
 * view does at its next rearrangement; InitForUse gives the line back its template size and Clear
 * hides it for reuse.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Chatting
{
    /// <summary>
    /// Wraps one clone of the chat line template for the pool: InitData builds the clone and caches
    /// its parts, InitForUse readies it for another message, and Clear hides it.
    /// </summary>
    [Serializable]
    public class NonPrivateMsgTemplateWrapper : IzPoolElement
    {
        private GameObject m_kTargetObj;
        private RectTransform m_kRectTrans;
        private RectTransform m_rectChannelTrans;
        private RectTransform m_rectContentTrans;
        private Text m_txtChannel;
        private RichText m_txtContent;

        /// <summary>
        /// Starts true, so a freshly built line is resized at its first arrangement; the text
        /// setter raises it again and only the NeedToReSize setter lowers it.
        /// </summary>
        private bool m_bNeedToReSize = true;

        /// <summary>
        /// The template's size, read from the clone before any resizing, so InitForUse can undo the
        /// size a previous message gave it.
        /// </summary>
        private Vector2 m_vec2OriginSizeDelta;

        public void InitData(object param = null)
        {
            if (param == null)
            {
                Logger.LogError("A Template is needed!");
            }

            // param must be the template GameObject; the wrapper owns the clone, not the template.
            m_kTargetObj = GameObjectExt.Instantiate(param as GameObject) as GameObject;
            m_kRectTrans = m_kTargetObj.GetComponent<RectTransform>();
            m_vec2OriginSizeDelta = m_kRectTrans.sizeDelta;

            // The template needs children named "channel" with a Text and "content" with a
            // RichText, or the lookups below get null.
            m_rectChannelTrans = m_kRectTrans.FindChild("channel") as RectTransform;
            m_txtChannel = m_rectChannelTrans.gameObject.GetComponent<Text>();

            m_rectContentTrans = m_kRectTrans.FindChild("content") as RectTransform;
            m_txtContent = m_rectContentTrans.gameObject.GetComponent<RichText>();
            m_txtContent.canvasCamera = Engine.GameTools.CanvasCamera;

            UtilsForLua.SetUICanvasCameraToRenderingAgent(m_kRectTrans.gameObject);
        }

        public void InitForUse(object param = null)
        {
            // Only the size is restored; the active state and the old text stay as they are until
            // the caller sets them.
            m_kRectTrans.sizeDelta = m_vec2OriginSizeDelta;
        }

        public void Clear()
        {
            // Clear only hides the line, so text, colour and size survive until the next use
            // overwrites them.
            m_kTargetObj.SetActiveExt(false);
        }

        public void Recycle()
        {
        }

        public void Destroy()
        {
        }

        public GameObject Target
        {
            get
            {
                return m_kTargetObj;
            }
        }

        public RectTransform RectTrans
        {
            get
            {
                return m_kRectTrans;
            }
        }

        public RectTransform ChannelRectTrans
        {
            get
            {
                return m_rectChannelTrans;
            }
        }

        public RectTransform ContentRectTrans
        {
            get
            {
                return m_rectContentTrans;
            }
        }

        public Text Channel
        {
            get
            {
                return m_txtChannel;
            }
        }

        public RichText Content
        {
            get
            {
                return m_txtContent;
            }
        }

        public string text
        {
            get
            {
                return Content.text;
            }
            set
            {
                Content.text = value;
                // Any assignment, even of the same string, flags the line, because the new text
                // may need a different height.
                m_bNeedToReSize = true;
            }
        }

        public Color TextColor
        {
            set
            {
                // Write-only, and it colours the message body alone; the channel label keeps its
                // own colour.
                Content.color = value;
            }
        }

        public bool NeedToReSize
        {
            get
            {
                return m_bNeedToReSize;
            }
            set
            {
                m_bNeedToReSize = value;
            }
        }
    }
}
