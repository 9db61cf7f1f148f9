/*
 * Clones a private-chat message template and exposes its parts for a pooled message bubble.
 * InitData instantiates the given template and records its starting size. It looks up the text
 * background (child 0), the avatar root (child 1), the rich-text content (child 2), and the named
 * children headIcon, icon, time and name, and derives the left/right type from the clone's name.
 * Setting text marks the bubble for resizing, which the message view's layout reads and clears.
 * InitForUse restores the recorded size before a bubble is reused, and Clear hides it.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Chatting
{
    [Serializable]
    public class PrivateMsgTemplateWrapper : IzPoolElement
    {
        private GameObject m_kTargetObj;
        private RectTransform m_kRectTrans;
        private RectTransform m_rectAvatarIconRootTrans;
        private RectTransform m_rectTextBgTrans;
        private RectTransform m_rectContentTrans;
        private Image m_imgAvatarIcon;
        private RichText m_txtContent;
        private Text m_txtTime;
        private Text m_txtName;

        /// <summary>
        /// Starts true so that a freshly created bubble is sized by the first layout pass.
        /// </summary>
        private bool m_bNeedToReSize = true;

        /// <summary>
        /// Size of the template clone when it was created; the view's layout raises any smaller
        /// content height up to its y, and InitForUse resets the bubble to it.
        /// </summary>
        private Vector2 m_vec2OriginSizeDelta;
        private PRIVATE_MSG_TYPE m_kMsgType;

        private Image m_kTypeIcon;

        public void InitData(object param = null)
        {
            if (param == null)
            {
                Logger.LogError("A Template is needed!");
            }

            m_kTargetObj = GameObjectExt.Instantiate(param as GameObject) as GameObject;
            m_kRectTrans = m_kTargetObj.GetComponent<RectTransform>();
            // Captured before anything resizes the clone, so it holds the template's own size.
            m_vec2OriginSizeDelta = m_kRectTrans.sizeDelta;

            //avatar
            m_rectAvatarIconRootTrans = m_kRectTrans.GetChild(1) as RectTransform;

            //text
            m_rectTextBgTrans = m_kRectTrans.GetChild(0) as RectTransform;
            // Right-side bubbles pivot at the top-right corner, so their background grows
            // leftwards when resized; left-side ones pivot at the top-left and grow rightwards.
            if (m_rectTextBgTrans.transform.parent.name == "PrivateChatTemplateRight")
            {
                m_rectTextBgTrans.pivot = new Vector2(1.0f, 1.0f);
            }
            else if (m_rectTextBgTrans.transform.parent.name == "PrivateChatTemplateLeft")
            {
                m_rectTextBgTrans.pivot = new Vector2(0.0f, 1.0f);
            }
            m_rectContentTrans = m_kRectTrans.GetChild(2) as RectTransform;
            m_txtContent = m_rectContentTrans.gameObject.GetComponent<RichText>();
            m_txtContent.canvasCamera = Engine.GameTools.CanvasCamera;

            m_imgAvatarIcon = m_rectAvatarIconRootTrans.FindChild("headIcon").gameObject.GetComponent<Image>();

            // The type icon and time children are optional: when absent, m_kTypeIcon or m_txtTime
            // stays null.
            var typeIcon = m_kRectTrans.FindChild("icon");
            if (typeIcon != null)
            {
                m_kTypeIcon = typeIcon.gameObject.GetComponent<Image>();
            }

            var time = m_kRectTrans.FindChild("time");
            if (time != null)
            {
                m_txtTime = time.GetComponent<Text>();
            }

            // Unlike icon and time, a name child is required; if FindChild returns null, this line
            // throws.
            m_txtName = m_kRectTrans.FindChild("name").GetComponent<Text>();

            UtilsForLua.SetUICanvasCameraToRenderingAgent(m_kRectTrans.gameObject);

            // Any other clone name leaves m_kMsgType at its default; the view overwrites it
            // through MSG_TYPE anyway.
            switch (m_kTargetObj.name)
            {
                case "PrivateChatTemplateLeft":
                    m_kMsgType = PRIVATE_MSG_TYPE.LEFT;
                    break;

                case "PrivateChatTemplateRight":
                    m_kMsgType = PRIVATE_MSG_TYPE.RIGHT;
                    break;
            }
        }

        public void InitForUse(object param = null)
        {
            // Undoes the height that layout gave the bubble during its previous use.
            m_kRectTrans.sizeDelta = m_vec2OriginSizeDelta;
        }

        public void SetTemplateActive(bool active)
        {
            m_kTargetObj.SetActiveExt(active);
        }

        public void Clear()
        {
            // Hiding is the whole cleanup; the view overwrites the text and size when the bubble
            // is taken again.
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

        public RectTransform AvatarIconRootTrans
        {
            get
            {
                return m_rectAvatarIconRootTrans;
            }
        }
        public RectTransform ContentRectTrans
        {
            get
            {
                return m_rectContentTrans;
            }
        }

        public RectTransform TextBgTrans
        {
            get
            {
                return m_rectTextBgTrans;
            }
        }

        public RichText Content
        {
            get
            {
                return m_txtContent;
            }
        }

        /// <summary>
        /// Writing new text sets the resize flag, so the next layout recomputes the bubble, content
        /// and background sizes from the new preferred size.
        /// </summary>
        public string text
        {
            get
            {
                return Content.text;
            }
            set
            {
                Content.text = value;
                m_bNeedToReSize = true;
            }
        }

        public string timeTxt
        {
            get
            {
                return m_txtTime.text;
            }
            set
            {
                m_txtTime.text = value;
            }
        }

        public Text Name
        {
            get
            {
                return m_txtName;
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

        public Vector2 OriginSizeDelta {
            get
            {
                return m_vec2OriginSizeDelta;
            }
        }

        public Image AvatarIcon
        {
            get
            {
                return m_imgAvatarIcon;
            }
        }

        public Image TypeIcon
        {
            get
            {
                return m_kTypeIcon;
            }
        }

        /// <summary>
        /// Decides which idle queue the view returns this bubble to, and whether layout
        /// right-aligns its content.
        /// </summary>
        public PRIVATE_MSG_TYPE MSG_TYPE
        {
            get
            {
                return m_kMsgType;
            }
            set
            {
                m_kMsgType = value;
            }
        }
    }
}
