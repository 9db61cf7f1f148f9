/*
 * Wraps one chat-target toggle GameObject so it can be pooled. InitData binds the object, caches
 * its RectTransform, its Toggle, the Text at child 1 and the red-dot object at child 2, hides the
 * dot, and registers a pointer-click handler. Clicks are forwarded to the public onToggleClick
 * delegate with the wrapper itself, so a listener can read PlayerId or change RedDotOn on it.
 * InitData must run before RedDotOn or any property is used, because they read the fields it sets;
 * the other pool callbacks do nothing.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using UGUIExtend;

namespace Chatting
{
    [Serializable]
    public class ChattingTargetWrapper : IzPoolElement
    {
        private GameObject m_kTarget;
        private GameObject m_kRedDot;
        private bool m_bIsRedDotOn = false;
        private RectTransform m_rectTargetTrans;
        private Text m_txtName;
        private Toggle m_toggle;

        private int m_iPlayerId;

        public delegate void ON_TOGGLE_VALUE_CHANGED(ChattingTargetWrapper wrapper);
        public ON_TOGGLE_VALUE_CHANGED onToggleClick;

        public void InitData(object param = null)
        {
            // The param must be a GameObject; with anything else the as-cast yields null and the
            // next line throws.
            m_kTarget = param as GameObject;

            m_rectTargetTrans = m_kTarget.GetComponent<RectTransform>();
            m_toggle = m_kTarget.GetComponent<Toggle>();
            m_txtName = m_rectTargetTrans.GetChild(1).gameObject.GetComponent<Text>();
            m_kRedDot = m_rectTargetTrans.GetChild(2).gameObject;
            // Goes through the property so that the flag and the dot's active state start out
            // matching.
            RedDotOn = false;

            UGUIEventHandlerBase.AddListener(m_toggle.gameObject, UGUIEventType.EU_POINTERCLICK, OnToggleClick);
        }

        public void InitForUse(object param = null)
        {
        }

        public void Clear()
        {
        }

        public void Recycle()
        {
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Forwards only when a delegate has been assigned; a click before that is dropped.
        /// </summary>
        private void OnToggleClick(GameObject gameObj, UnityEngine.EventSystems.BaseEventData data)
        {
            if (onToggleClick != null)
                onToggleClick(this);
        }

        public GameObject Target
        {
            get
            {
                return m_kTarget;
            }
        }

        public RectTransform RectTrans
        {
            get
            {
                return m_rectTargetTrans;
            }
        }

        public Text TargetName
        {
            get
            {
                return m_txtName;
            }
        }

        public Toggle TargetToggle
        {
            get
            {
                return m_toggle;
            }
        }

        public int PlayerId
        {
            get
            {
                return m_iPlayerId;
            }
            set
            {
                m_iPlayerId = value;
            }
        }

        public bool RedDotOn
        {
            get
            {
                return m_bIsRedDotOn;
            }
            set
            {
                m_bIsRedDotOn = value;
                m_kRedDot.SetActive(value);
            }
        }
    }
}
