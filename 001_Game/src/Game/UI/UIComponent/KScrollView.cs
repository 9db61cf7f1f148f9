/*
 * Wraps a ScrollRect that sits on the "mask" child, exposing the mask, content and scrollbar
 * children and the ScrollRect itself. It keeps an optional "arrow" child in step with the scroll
 * position. Children are looked up in Awake; while enabled, every ScrollRect value change is
 * forwarded to UpdateArrow.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
    public class KScrollView : KContainer
    {
        private GameObject _maskGo;
        private Mask _mask;
        
        private ScrollRect _scrollRect;
        
        private GameObject _contentGo;

        private GameObject _hScrollbarGo;
        private GameObject _vScrollbarGo;

        private ScrollViewArrow _arrow;
        
        protected override void Awake()
        {
            CreateChildren();
        }

        protected override void OnEnable() 
        {
            // Awake runs before OnEnable, so _scrollRect is already set here. OnDisable removes
            // the listener, so re-enabling does not add a duplicate.
            this._scrollRect.onValueChanged.AddListener(UpdateArrow);
            
            // Refresh the arrows once at enable time with a normalized position of (1,1), before
            // any scroll event has arrived.
            UpdateArrow(Vector2.one);
        }

        protected override void OnDisable() 
        {
            this._scrollRect.onValueChanged.RemoveListener(UpdateArrow);
        }

        private void CreateChildren()
        {
            this._maskGo = GetChild("mask");
            this._mask = this._maskGo.GetComponent<Mask>();
            this._scrollRect = this._maskGo.GetComponent<ScrollRect>();
            
            this._hScrollbarGo = GetChild("hScrollbar");
            this._vScrollbarGo = GetChild("vScrollbar");

            this._contentGo = GetChild("mask/content");
            
            GameObject arrowObj = GetChild("arrow");
            if (arrowObj != null)
            {
                this._arrow = arrowObj.GetComponent<ScrollViewArrow>();
            }
        }

        public Mask Mask
        {
            get { return this._mask; }
        }
        
        public GameObject Content
        {
            get { return this._contentGo; }
        }

        public ScrollRect ScrollRect
        {
            get { return this._scrollRect; }
        }

        public GameObject HScrollbar
        {
            get { return this._hScrollbarGo; }
        }

        public GameObject VScrollbar
        {
            get { return this._vScrollbarGo; }
        }

        /// <summary>
        /// Receives ScrollRect normalized positions. It does nothing without an arrow child, and
        /// with both scroll directions enabled it calls the arrow twice.
        /// </summary>
        public void UpdateArrow(Vector2 position)
        {
            if (_arrow == null) return;

            if (this._scrollRect.vertical)
            {
				_arrow.UpdateArrow(position, ScrollViewArrowDirection.LeftToRight);
            }
            if (this._scrollRect.horizontal)
            {
                _arrow.UpdateArrow(position, ScrollViewArrowDirection.TopToDown);
            }
        }

        /// <summary>
        /// Points the ScrollRect at the "mask/content" child's RectTransform.
        /// </summary>
        public void RefreshContent()
        {
            this._scrollRect.content = this._contentGo.GetComponent<RectTransform>();
        }
    }
}
